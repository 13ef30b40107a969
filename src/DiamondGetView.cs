/*
 * Once the video callback runs, grants 50 diamonds, starts the diamond fly effect from the
 * prototype's position, and closes the dialog.
 */
using UnityEngine;
using BridaRa.Dialog;

public class DiamondGetView : DialogBase
{
    public GameObject diamondPrototype;
    public void AddDiamondClick()
    {
        VideoManger.OpenVideo(() => {
            GamePlayerData.AddDiamond(50);
            BridaRa.EventManager.Broadcast(GameUIEvent.DiamondFlyEffect, diamondPrototype.transform.position, diamondPrototype);
            CloseView();
        });
    }
}
