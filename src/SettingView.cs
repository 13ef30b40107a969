/*
 * Acts as a panel that opens the sign, achievement and set dialogs with the popup animation and
 * the black mask kept. While enabled it listens for the day-7 award events: it hides
 * maskGameObject when the award is shown and shows it again when the award closes.
 */
using UnityEngine;
using BridaRa.Dialog;

public class SettingView : DialogBase
{
    public GameObject changePanelHurdle;
    public GameObject topDataRoot;
    public GameObject signViewPrefab;
    public GameObject achievementViewPrefab;
    public GameObject setViewPrefab;
    public GameObject maskGameObject;
    private void OnEnable()
    {
        BridaRa.EventManager.AddListener(GameUIEvent.Day7GetAward, CloseMask);
        BridaRa.EventManager.AddListener(GameUIEvent.CloseDay7GetAward, OpenMask);
    }

    private void OnDisable()
    {
        BridaRa.EventManager.RemoveListener(GameUIEvent.Day7GetAward, CloseMask);
        BridaRa.EventManager.RemoveListener(GameUIEvent.CloseDay7GetAward, OpenMask);
    }

    void CloseMask()
    {
        // The mask is optional; when none is assigned, both handlers do nothing.
        if (maskGameObject)
        {
            maskGameObject.SetActive(false);
        }
    }

    void OpenMask()
    {
        if (maskGameObject)
        {
            maskGameObject.SetActive(true);
        }
    }

    public void OpenSignView()
    {
        DialogManager.OpenDialog(signViewPrefab, new DialogManager.Option
        {
            showPopupAnim = true,
            hideBlackMask = false,
        });
    }

    public void OpenAchievementView()
    {
        DialogManager.OpenDialog(achievementViewPrefab, new DialogManager.Option
        {
            showPopupAnim = true,
            hideBlackMask = false,
        });
    }

    public void OpenSetView()
    {
        DialogManager.OpenDialog(setViewPrefab, new DialogManager.Option
        {
            showPopupAnim = true,
            hideBlackMask = false,
        });
    }

    public void OnHideSettingGameObject()
    {
        // Hiding the panel brings back topDataRoot and changePanelHurdle. Deactivating this object
        // then runs OnDisable, which drops both listeners.
        topDataRoot.SetActive(true);
        changePanelHurdle.SetActive(true);
        gameObject.SetActive(false);
    }
}
