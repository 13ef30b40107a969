/*
 * Slides a panel horizontally with DOTween over one screen width, which is read in Awake.
 * ShowPanel starts the panel one width to the side and tweens it to x = 0. ClosePanel snaps it to
 * 0, tweens it off and deactivates it. FirstOpen shows it without motion, and each path also sets
 * selectPicture and its parent's scale.
 */
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

public class PanelInstance : MonoBehaviour
{
    [HideInInspector]
    public int panelNumber;
    [HideInInspector]
    public int lastShowPanelNumber;
    public PanelInstance PanelBefore;
    public GameObject selectPicture;
    private float _screenWidth;
    private float _moveTime = 0.3f;
    private void Awake()
    {
        _screenWidth = Screen.width;
    }

    public virtual void FirstOpen()
    {
        selectPicture.SetActive(true);
        selectPicture.transform.parent.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
        gameObject.SetActive(true);
    }
    public virtual void ShowPanel(bool isLeft)
    {
        selectPicture.SetActive(true);
        Vector3 pos = transform.localPosition;

        // The width is still zero if Awake has not yet run.
        if (_screenWidth < 1)
        {
            _screenWidth = Screen.width;
        }
        // When isLeft is true, x is -width, so the panel starts at +width and moves left to the
        // centre.
        float x = isLeft ? -_screenWidth : _screenWidth;
        
        pos.x = -x;
        transform.localPosition = pos;
        transform.DOLocalMoveX(0, _moveTime, false).SetEase(Ease.Linear).OnComplete(() =>
        {
        });
    }
    public virtual void ClosePanel(bool isLeft)
    {
        selectPicture.SetActive(false);
        selectPicture.transform.parent.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        Vector3 pos = transform.localPosition;
        pos.x = 0;
        
        float x = isLeft ? -_screenWidth : _screenWidth;
        transform.localPosition = pos;

        pos.x = x;
        transform.DOLocalMoveX(x, _moveTime, false).SetEase(Ease.Linear).OnComplete(() =>
        {
            OnHideSelf();
        });
    }

    public void OnHideSelf()
    {
        this.gameObject.SetActive(false);
    }
}
