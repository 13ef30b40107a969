/*
 * Broadcasts a popup canvas on PopupCanvasChangeCamera; SetCentrePosition, while enabled, listens
 * and binds it to its main camera.
 */
using UnityEngine;
using BridaRa;

/**
 * 弹窗管理
 */
public class PopupManage
{
    /**
     * 展示模式
     */
    public static void PopupShowModel(Canvas canvas)
    {
        EventManager.Broadcast<Canvas>(GameUIEvent.PopupCanvasChangeCamera, canvas);
    }
}
