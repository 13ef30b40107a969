/*
 * Builds the home tank screen: three combat slots (main, left and right assistant) filled from
 * TankUnlockData, then one item per configured tank, split into an unlocked list and a locked
 * list. RefreshUi tears everything down and rebuilds it on enable, on each ChangeHomeTank event,
 * and when the explain view or the change dialog closes. The slot buttons open the change dialog
 * with a slot number, hiding the list, the played root and the bottom bar until the dialog's close
 * callback brings them back. _unlockHomeTankItem tracks the unlocked list items so
 * RefreshUnlockItem can update each one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BridaRa;
using BridaRa.Dialog;

public class HomeTankManage : PanelInstance
{
    #region 主官

    public GameObject mainOfficerRoot;
    public GameObject leftAssistantOfficerRoot;
    public GameObject rightAssistantOfficerRoot;

    #endregion

    public GameObject unlockRoot;
    public GameObject notUnlockRoot;
    public GameObject homeTankItem;


    /// <summary>
    /// Items built for the unlocked list by the last RefreshUi; RefreshUnlockItem walks this list.
    /// </summary>
    private List<HomeTankItem> _unlockHomeTankItem = new List<HomeTankItem>();
    public GameObject changeTankPrefab;

    public GameObject listRoot;
    /// <summary>
    /// Slot number last chosen (2 main, 1 left, 3 right), passed to the change dialog as its data.
    /// </summary>
    private int _changeOfficerNumber;
    public GameObject downRoot;
    public GameObject tankPlayedRoot;

    private void OnEnable()
    {
        // A fresh list on each enable; RefreshUi also clears it before refilling.
        _unlockHomeTankItem = new List<HomeTankItem>();
        RefreshUi();
        // Each listener added here is removed in OnDisable with the same handler, so a disabled
        // panel does not react to these events.
        EventManager.AddListener<string>(GameUIEvent.ChangeHomeTank, ChangeTank);
        EventManager.AddListener(GameUIEvent.HomeTankShowExplainView, ShowTankExplainViewCallback);
        EventManager.AddListener(GameUIEvent.HomeTankCloseExplainView, CloseTankExplainViewCallback);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener<string>(GameUIEvent.ChangeHomeTank, ChangeTank);
        EventManager.RemoveListener(GameUIEvent.HomeTankShowExplainView, ShowTankExplainViewCallback);
        EventManager.RemoveListener(GameUIEvent.HomeTankCloseExplainView, CloseTankExplainViewCallback);
    }

    public void ShowTankExplainViewCallback()
    {
        listRoot.SetActive(false);
        // tankPlayedRoot may be left unassigned; the check lets the panel work without it.
        if (tankPlayedRoot)
        {
            tankPlayedRoot.SetActive(false);
        }
    }

    public void CloseTankExplainViewCallback()
    {
        listRoot.SetActive(true);
        if (tankPlayedRoot)
        {
            tankPlayedRoot.SetActive(true);
        }

        // Rebuilds so the lists show current TankUnlockData when they reappear.
        RefreshUi();
    }

    public void ChangeTank(string changeTankName)
    {
        Debug.Log("切换的坦克名字:" + changeTankName);

        RefreshUi();
    }


    private void ResetUnlockRoot()
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same during the
        // loop and every child is reached; the old objects still exist until then.
        for (int i = 0; i < unlockRoot.transform.childCount; i++)
        {
            Destroy(unlockRoot.transform.GetChild(i).gameObject);
        }
    }

    private void ResetNotUnlockRoot()
    {
        for (int i = 0; i < notUnlockRoot.transform.childCount; i++)
        {
            Destroy(notUnlockRoot.transform.GetChild(i).gameObject);
        }
    }


    public ScrollRect scrollRect;

    private void CreateCombatTank(Transform parentTransform, string tankName)
    {
        var go = Instantiate(homeTankItem, Vector3.zero, transform.rotation, parentTransform);
        var item = go.GetComponent<HomeTankItem>();
        // Slot tanks hide the debris progress root, unlike the list items.
        item.debrisProRoot.SetActive(false);
        item.SetTankItemData(TankConfig.GetTankConfig(tankName));
        // Reset after instantiation so the item sits exactly at the slot root's origin.
        go.transform.localPosition = Vector3.zero;
    }

    private void RefreshUi()
    {
        var tankUnlockData = TankUnlockData.GetTankUnlockData();
        var unlockTankNameList = tankUnlockData.tankUnlockList;
        ResetUnlockRoot();
        ResetNotUnlockRoot();
        _unlockHomeTankItem.Clear();

        // Slot roots are emptied before they are refilled, so repeated refreshes don't stack
        // copies.
        CommonFunction.RemoveAllChildNode(mainOfficerRoot.transform);
        CommonFunction.RemoveAllChildNode(leftAssistantOfficerRoot.transform);
        CommonFunction.RemoveAllChildNode(rightAssistantOfficerRoot.transform);

        string mainOfficer = tankUnlockData.mainOfficerTankName;
        string leftAssistant = tankUnlockData.leftAssistantOfficerTankName;
        string rightAssistant = tankUnlockData.rightAssistantOfficerTankName;


        // The main slot is always filled; an empty assistant name means that slot is vacant and it
        // stays empty. Unknown names still show a tank, because GetTankConfig falls back to the
        // first config entry.
        CreateCombatTank(mainOfficerRoot.transform, mainOfficer);
        if (leftAssistant != "")
        {
            CreateCombatTank(leftAssistantOfficerRoot.transform, leftAssistant);
        }

        if (rightAssistant != "")
        {
            CreateCombatTank(rightAssistantOfficerRoot.transform, rightAssistant);
        }


        //坦克列表
        var tankNameList = TankConfig.GetAllTankName();
        // GetAllTankName does not load the config itself; the list is filled by the GetTankConfig
        // call inside CreateCombatTank above. Locked names are the configured names missing from
        // the unlocked list, in config order: config A, B, C with only A unlocked gives B, C.
        var notUnlockTankNameList = new List<string>();
        for (int i = 0; i < tankNameList.Count; i++)
        {
            var tankName = tankNameList[i];
            if (!unlockTankNameList.Contains(tankName))
            {
                notUnlockTankNameList.Add(tankName);
            }
        }


        var unlockTransform = unlockRoot.transform;
        // Unlocked items follow the saved unlock order, not the config order.
        for (int i = 0; i < unlockTankNameList.Count; i++)
        {
            CreateShowTankItem(unlockTransform, unlockTankNameList[i], true);
        }

        var notUnlockTransform = notUnlockRoot.transform;
        for (int i = 0; i < notUnlockTankNameList.Count; i++)
        {
            CreateShowTankItem(notUnlockTransform, notUnlockTankNameList[i], false);
        }
    }

    void CreateShowTankItem(Transform parentTransform, string tankName, bool isUnlock)
    {
        var itemGo = Instantiate(homeTankItem, Vector3.zero, transform.rotation, parentTransform);
        var item = itemGo.GetComponent<HomeTankItem>();
        item.SetTankItemData(TankConfig.GetTankConfig(tankName));
        // Only unlocked items are kept for RefreshUnlockItem.
        if (isUnlock)
        {
            _unlockHomeTankItem.Add(item);
        }

        TankItemH tankItemH = itemGo.GetComponent<TankItemH>();
        // TankItemH is optional on the prefab; when present it gets the scroll rect, the tank name
        // and the lock state.
        if (tankItemH)
        {
            tankItemH.SetData(scrollRect, tankName, isUnlock);
        }
    }

    public void ChangeMainOfficerClick()
    {
        _changeOfficerNumber = 2;
        OpenChangeTankView(_changeOfficerNumber);
    }

    public void ChangeLeftOfficerClick()
    {
        _changeOfficerNumber = 1;
        OpenChangeTankView(_changeOfficerNumber);
    }

    public void ChangeRightOfficerClick()
    {
        _changeOfficerNumber = 3;
        OpenChangeTankView(_changeOfficerNumber);
    }

    /// <summary>
    /// Hides the list and played root through the explain-view handler, plus the bottom bar; the
    /// dialog's close callback reverses both and rebuilds through CloseTankExplainViewCallback.
    /// </summary>
    private void OpenChangeTankView(object serial)
    {
        ShowTankExplainViewCallback();

        downRoot.SetActive(false);
        //打开选择坦克绑定面板
        DialogManager.OpenDialogWithData(changeTankPrefab, serial, dialogBase =>
        {
            CloseTankExplainViewCallback();
            downRoot.SetActive(true);
        }, new DialogManager.Option()
        {
            showPopupAnim = true,
            hideBlackMask = false,
        });
    }


    /// <summary>
    /// Calls SetTankPlayed on each unlocked item from the last rebuild.
    /// </summary>
    public void RefreshUnlockItem()
    {
        for (int i = 0; i < _unlockHomeTankItem.Count; i++)
        {
            _unlockHomeTankItem[i].SetTankPlayed();
        }
    }
}
