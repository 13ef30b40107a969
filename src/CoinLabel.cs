/*
 * Shows the player's money in a text label, refreshing on coin-change events, and plays an award
 * fly effect towards flyTarget when one is broadcast. It can also open the dialog held in
 * moneyGetView with a popup animation and the black mask kept.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BridaRa;
using BridaRa.Dialog;

public class CoinLabel : MonoBehaviour
{
    public GameObject moneyGetView;
    public TextMeshProUGUI label;
    public GameObject flyTarget;
    /// <summary>
    /// Other code can clear this to keep the fly-effect listener registered after the label is
    /// disabled; OnEnable sets it back to true.
    /// </summary>
    [HideInInspector]
    public bool isCloseFlyEvent = true;

    private void OnEnable()
    {
        isCloseFlyEvent = true;
        Refresh();
        EventManager.AddListener<Vector3, GameObject>(GameUIEvent.CoinFlyEffect, ShowFlyEffect);
        EventManager.AddListener(GameUIEvent.CoinChange, Refresh);
    }

    private void OnDisable()
    {
        if(isCloseFlyEvent)
            EventManager.RemoveListener<Vector3, GameObject>(GameUIEvent.CoinFlyEffect, ShowFlyEffect);
        EventManager.RemoveListener(GameUIEvent.CoinChange, Refresh);
    }

    public void ShowFlyEffect(Vector3 startPos, GameObject instanceGameObject)
    {
        // Without a target the effect is skipped rather than started.
        if (!flyTarget)
        {
            return;
        }
        EffectManager.ShowAwardEffectRound(startPos, flyTarget.transform.position, instanceGameObject, -1, 10, null);
    }
    
    public void Refresh()
    {
        label.text = GamePlayerData.GetMoney().ToString();
    }

    public void OpenMoneyGetView()
    {
        DialogManager.OpenDialog(moneyGetView, new DialogManager.Option()
        {
            showPopupAnim = true,
            hideBlackMask = false
        });
    }
}
