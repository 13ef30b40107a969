/*
 * Places this object at the screen's pixel centre and sizes the main camera so one world unit
 * matches one pixel vertically, and while enabled rebinds popup canvases broadcast on
 * PopupCanvasChangeCamera to that camera.
 */
using UnityEngine;
using BridaRa;

/**
 * 设置当前的屏幕显示的分辨率
 */
public class SetCentrePosition :MonoBehaviour
{
    // 主摄像机
    public Camera mainCamera;

    // 添加监听
    private void OnEnable()
    {
        EventManager.AddListener<Canvas>(GameUIEvent.PopupCanvasChangeCamera, ChangePopupCanvasMode);
    }
    
    // 取消监听
    private void OnDisable()
    {
        EventManager.RemoveListener<Canvas>(GameUIEvent.PopupCanvasChangeCamera, ChangePopupCanvasMode);
    }

    /*
     * 修改摄像机展示模式
     */
    public void ChangePopupCanvasMode(Canvas popupCanvas)
    {
        // Unity's bool on a null or destroyed canvas is false, so those are ignored.
        if (!popupCanvas)
        {
            return;
        }

        // 设置为纯UI的展示方式，不然当前的UI会被摄像机裁减掉
        popupCanvas.renderMode = RenderMode.ScreenSpaceCamera;
        // 这样设置UI界面就和主摄像机就展示的是一个视角和分辨率的UI了
        popupCanvas.worldCamera = mainCamera;
        popupCanvas.planeDistance = 0;
    }

    /// <summary>
    /// Example: a 1920 by 1080 screen gives position (960, 540) and orthographicSize 540, the
    /// half-height, so an orthographic view spans 1080 units.
    /// </summary>
    private void Awake()
    {
        // 主摄像机的计算方式，视角高度的一半
        var selfPos = transform.position;
        // 设置当前的分辨率做为0点位不然会出大问题
        transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, selfPos.z);
        // 游戏主摄像机的大小为屏幕分辨率的高度数值的1/2
        mainCamera.orthographicSize = Screen.height / 2f;
    }
    
    // 打开游戏界面胜利
    public void OpenGameWin()
    {
        TDSTK.GameManager.GameOver(true);
    }
}
