/*
 * Grants 300 coins once the video callback runs, starts the coin fly effect from the prototype's
 * position, and closes the dialog. AfterPopup is overridden with an empty body.
 */
using UnityEngine;
using BridaRa.Dialog;

public class MoneyGetView : DialogBase
{
    public GameObject moneyPrototype;
    private bool _changeEvent = false;

    public void AddMoneyClick()
    {
        VideoManger.OpenVideo(() => {
            GamePlayerData.AddMoney(300);
            BridaRa.EventManager.Broadcast(GameUIEvent.CoinFlyEffect, moneyPrototype.transform.position, moneyPrototype);
            CloseView();
        });
    }

    public void OnChangeEventClick()
    {
        _changeEvent = !_changeEvent;
    }

    public override void AfterPopup()
    {
    }
}
