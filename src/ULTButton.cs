/*
 * Mirrors whether the main player's ultimate is ready on a UI button. Update polls CanULTFire
 * every frame and plays the unavailable or available feedback only on the frame the state changes.
 * It enables the ultimate joystick only while the ultimate is ready, and otherwise shows a
 * cooldown fill and the seconds left. Pointer down and up play their press feedbacks only while
 * the ultimate can fire.
 */
using MoreMountains.Feedbacks;
using TDSTK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ULTButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Joystick ultJoystick;
    public Image cdImage;
    public Text cdText;
    public MMFeedbacks ultAvailableFeedbacks;
    public MMFeedbacks ultUnavailableFeedbacks;
    public MMFeedbacks OnPointDownFeedback;
    public MMFeedbacks OnPointUpFeedback;

    private UnitPlayer _player;

    /// <summary>
    /// Starts true, so if the first polled frame is not ready the unavailable feedback plays, and
    /// if it is ready nothing plays.
    /// </summary>
    private bool _lastFrameCanFire = true;
    public void OnPointerDown(PointerEventData eventData)
    {
        // _player is only set in Update, so a press before the first Update, or with no main
        // player, finds it null and plays nothing.
        if (_player == null || _player.CanULTFire() != FireState.CanFire) return;
        if (OnPointDownFeedback)
        {
            OnPointDownFeedback.PlayFeedbacks();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (_player == null || _player.CanULTFire() != FireState.CanFire) return;
        if (OnPointUpFeedback)
        {
            OnPointUpFeedback.PlayFeedbacks();
        }
    }

    private void Update()
    {
        _player = GameManager.GetMainPlayer();
        if (_player == null)
        {
            return;
        }
        
        var currentFrameCanFire = _player.CanULTFire() == FireState.CanFire;

        if (!currentFrameCanFire && _lastFrameCanFire)
        {
            if (ultUnavailableFeedbacks)
            {
                ultUnavailableFeedbacks.PlayFeedbacks();
            }
        }
        else if (currentFrameCanFire && !_lastFrameCanFire)
        {
            if (ultAvailableFeedbacks)
            {
                ultAvailableFeedbacks.PlayFeedbacks();
            }
        }

        _lastFrameCanFire = currentFrameCanFire;
        // The joystick's enabled state follows readiness every frame.
        ultJoystick.enabled = _lastFrameCanFire;
        
        if (_lastFrameCanFire)
        {
            if (cdImage)
            {
                cdImage.fillAmount = 1;
            }
            if (cdText)
            {
                cdText.enabled = false;
            }
        }
        else
        {
            // The cooldown is clamped at zero. With a cooldown of 10 and 2.5 left, the fill is 1 -
            // 2.5 / 10 = 0.75 and the text shows "2.5".
            var cd = Mathf.Max(0, _player.GetULTCurrentCD());
            if (cdImage)
            {
                cdImage.fillAmount = 1 - cd / _player.GetULTCoolDown();
            }
            if (cdText)
            {
                cdText.enabled = true;
                cdText.text = cd.ToString("#0.0");
            }
        }
    }
}
