/*
 * Drives the boost button's HUD each frame from the main player's energy. It fills the energy
 * image from the energy and full energy values, plays one feedback when energy drops to zero and
 * another when it rises above zero again. Pointer press and release play their own optional
 * feedbacks.
 */
using TDSTK;
using UnityEngine;
using BridaRa;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MoreMountains.Feedbacks;

public class BoostButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    public Image energyImage;
    public MMFeedbacks boostAvailableFeedbacks;
    public MMFeedbacks boostUnavailableFeedbacks;

    public MMFeedbacks OnPointDownFeedback;
    public MMFeedbacks OnPointUpFeedback;
    private UnitPlayer _player;
    /// <summary>
    /// Starts true, so a player with no energy on the first frame triggers the unavailable feedback
    /// once.
    /// </summary>
    private bool _lastFrameCanBoost = true;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointDownFeedback)
            OnPointDownFeedback.PlayFeedbacks();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnPointUpFeedback)
            OnPointUpFeedback.PlayFeedbacks();
    }

    void Update()
    {
        _player = GameManager.GetMainPlayer();
        if (_player == null)
            return;
        bool canBoost = _player.energy > 0;
        // Comparing with last frame's state makes each feedback play only on the transition, not
        // every frame.
        if (!canBoost && _lastFrameCanBoost)
        {
            if(boostUnavailableFeedbacks)
                boostUnavailableFeedbacks.PlayFeedbacks();
        } else if (canBoost && !_lastFrameCanBoost)
        {
            if(boostAvailableFeedbacks)
                boostAvailableFeedbacks.PlayFeedbacks();
        }

        _lastFrameCanBoost = canBoost;

        if (energyImage)
        {
	        energyImage.fillAmount = _player.energy / _player.GetFullEnergy();
        }
    }
}
