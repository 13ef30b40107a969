/*
 * Shows the player's diamond count from GamePlayerData in a TextMeshPro label, refreshing on
 * DiamondChange, and plays a circular fly effect toward flyTarget on DiamondFlyEffect. It also
 * opens the diamond acquisition dialog with popup animation and black mask.
 */
using UnityEngine;
using TMPro;
using BridaRa;
using BridaRa.Dialog;

public class DiamondLabel : MonoBehaviour
{
    public GameObject diamondGetView;
    public TextMeshProUGUI label;
    public GameObject flyTarget;

    [HideInInspector]
    public bool isCloseFlyEvent = true;

    void OnEnable()
    {
        // Reset on each enable, so the fly listener is removed on disable unless other code clears
        // this flag in between.
        isCloseFlyEvent = true;
        Refresh();
        EventManager.AddListener<Vector3, UnityEngine.GameObject>(GameUIEvent.DiamondFlyEffect, ShowFlyEffect);
        EventManager.AddListener(GameUIEvent.DiamondChange, Refresh);
    }

    void OnDisable()
    {
        if (isCloseFlyEvent)
        {
            EventManager.RemoveListener<Vector3, UnityEngine.GameObject>(GameUIEvent.DiamondFlyEffect, ShowFlyEffect);
        }
        EventManager.RemoveListener(GameUIEvent.DiamondChange, Refresh);
    }

    public void ShowFlyEffect(Vector3 startPos, UnityEngine.GameObject instanceGameObject)
    {
        // Without a target the effect is skipped entirely.
        if (!flyTarget)
        {
            return;
        }
        // Sibling index -1 leaves particle order unchanged; ten particles fly with no finish
        // callback.
        EffectManager.ShowAwardEffectRound(startPos, flyTarget.transform.position, instanceGameObject,-1,10,null);
    }

    public void Refresh()
    {
        label.text = GamePlayerData.GetDiamond().ToString();
    }

    public void OpenDiamondGetView()
    {
        DialogManager.OpenDialog(diamondGetView,new DialogManager.Option {showPopupAnim = true,hideBlackMask = false});
    }
}
