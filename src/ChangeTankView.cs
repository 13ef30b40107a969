/*
 * Lets the player pick a tank for one of three slots, given as an int in the dialog data: 1 is the
 * left assistant, 2 the main slot and 3 the right assistant. RefreshUi lists the unlocked tanks
 * with the slot's current tank first. Each row broadcasts ChangeTankOfficer, CloseChangeTank or
 * DischargeTank, which this view handles while it is enabled. The handlers load TankUnlockData,
 * rearrange the three slot names, save and close the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BridaRa;
using BridaRa.Dialog;

public class ChangeTankView : DialogBase
{
    public GameObject itemRoot;
    public GameObject tankItem;

    public TextMeshProUGUI explainText;

    private int changeOfficerNumber;
    
    private void Start()
    {
        // The data must be a boxed int; any other type makes the cast below throw.
        object changeIndex = GetData<object>();

        changeOfficerNumber = (int)changeIndex;
        RefreshUi();
    }

    private void OnEnable()
    {
        EventManager.AddListener<string>(GameUIEvent.ChangeTankOfficer, ChangeTank);
        EventManager.AddListener(GameUIEvent.CloseChangeTank, CloseSelfView);
        EventManager.AddListener(GameUIEvent.DischargeTank, DischargeTank);

    }

    private void OnDisable()
    {
        EventManager.RemoveListener<string>(GameUIEvent.ChangeTankOfficer, ChangeTank);
        EventManager.RemoveListener(GameUIEvent.CloseChangeTank, CloseSelfView);
        EventManager.RemoveListener(GameUIEvent.DischargeTank, DischargeTank);


    }

    public void CloseSelfView()
    {

        CloseView();
    }

    /// <summary>
    /// Empties only slots 1 and 3. For slot 2 nothing changes, though the record is still saved and
    /// the dialog closed.
    /// </summary>
    public void DischargeTank()
    {

        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();

        if (changeOfficerNumber == 1)
        {
            tankUnlockData.leftAssistantOfficerTankName = "";
        }
        else if (changeOfficerNumber == 3)
        {
            tankUnlockData.rightAssistantOfficerTankName = "";
        }

        TankUnlockData.SetTankUnlockData(tankUnlockData);

        CloseSelfView();
    }

    public void ChangeTank(string tankName)
    {

        Debug.Log("我来执行啦");
        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();

        if (changeOfficerNumber == 1)
        {


            // If the chosen tank sits in another slot, that slot takes the old left tank, so the
            // two swap. For example, with left A, main B and right C, choosing C gives right A and
            // left C.
            string oldTankName = tankUnlockData.leftAssistantOfficerTankName;

            if (tankName == tankUnlockData.rightAssistantOfficerTankName)
            {
                tankUnlockData.rightAssistantOfficerTankName = oldTankName;

            }
            else if (tankName == tankUnlockData.mainOfficerTankName)
            {

                // The main slot may not be emptied, so with no left tank to swap in, the change
                // fails and nothing is saved.
                if (oldTankName != "")
                {
                    tankUnlockData.mainOfficerTankName = oldTankName;

                }
                else
                {
                    Toast.Show("切换左副官失败", 2);

                    CloseView();
                    return; 
                }
            }

            tankUnlockData.leftAssistantOfficerTankName = tankName;

        }
        else if (changeOfficerNumber == 2)
        {

            // The old main tank goes into whichever assistant slot held the chosen tank. For
            // example, with main B and left A, choosing A gives left B and main A.
            if (tankName == tankUnlockData.rightAssistantOfficerTankName)
            {
                tankUnlockData.rightAssistantOfficerTankName = tankUnlockData.mainOfficerTankName;
            }
            else if (tankName == tankUnlockData.leftAssistantOfficerTankName)
            {
                tankUnlockData.leftAssistantOfficerTankName = tankUnlockData.mainOfficerTankName;

            }

            tankUnlockData.mainOfficerTankName = tankName;
        }
        else if (changeOfficerNumber == 3)
        {
            // Works like slot 1, with left and right exchanged.
            string oldTankName = tankUnlockData.rightAssistantOfficerTankName;

            if (tankName == tankUnlockData.leftAssistantOfficerTankName)
            {
                tankUnlockData.leftAssistantOfficerTankName = oldTankName;

            }
            else if (tankName == tankUnlockData.mainOfficerTankName)
            {

                
                if (oldTankName != "")
                {
                    tankUnlockData.mainOfficerTankName = oldTankName;

                }
                else
                {
                    Toast.Show("切换右副官失败", 2);

                    CloseView();
                    return;
                }
            }

            tankUnlockData.rightAssistantOfficerTankName = tankName;

        }

        TankUnlockData.SetTankUnlockData(tankUnlockData);

        // Broadcast only after a successful save, because the failure paths return before reaching
        // it.
        EventManager.Broadcast(GameUIEvent.ChangeHomeTank, tankName);

        CloseView();
    }

    void RefreshUi()
    {

        CommonFunction.RemoveAllChildNode(itemRoot.transform);

        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();

        List<string> unlockList = tankUnlockData.tankUnlockList;

        string currentTankKey = "";

        string str = "";
        if (changeOfficerNumber == 1)
        {
            currentTankKey = tankUnlockData.leftAssistantOfficerTankName;
            str = "更换左副官坦克";
        }
        else if (changeOfficerNumber == 2)
        {
            currentTankKey = tankUnlockData.mainOfficerTankName;
            str = "更换出战坦克";
        }
        else if (changeOfficerNumber == 3)
        {
            currentTankKey = tankUnlockData.rightAssistantOfficerTankName;
            str = "更换右副官坦克";

        }
        explainText.text = str;

        // Moves the current tank to the front. Remove drops its first match, and if the key was
        // not in the list, Insert still adds it, so the list grows by one.
        if (currentTankKey != "")
        {

            unlockList.Remove(currentTankKey);

            unlockList.Insert(0, currentTankKey);
        }

        for (int i = 0; i < unlockList.Count; i++)
        {
            GameObject item = GameObject.Instantiate(tankItem, Vector3.zero,
                transform.rotation, itemRoot.transform);

            ChangeTankViewItem changeTankViewItem = item.GetComponent<ChangeTankViewItem>();

            changeTankViewItem.SetData(TankConfig.GetTankConfig(unlockList[i]), currentTankKey, false);

            // For an empty assistant slot the main tank's row is hidden, since choosing it would
            // hit the failure path in ChangeTank. With an assistant set, the row stays so the two
            // can swap.
            if (changeOfficerNumber != 2)
            {
                if (tankUnlockData.mainOfficerTankName == unlockList[i])
                {
                    if (currentTankKey == "")
                    {
                        item.SetActive(false);
                    }

                }

            }

        }

        // A blank placeholder row is added when there are 4 or fewer tanks. It reads unlockList[0],
        // so the list must not be empty.
        if (unlockList.Count <= 4)
        {

            GameObject item = GameObject.Instantiate(tankItem, Vector3.zero,
            transform.rotation, itemRoot.transform);

            ChangeTankViewItem changeTankViewItem = item.GetComponent<ChangeTankViewItem>();

            changeTankViewItem.SetData(TankConfig.GetTankConfig(unlockList[0]), currentTankKey, true);

        }

        // Resets the list container to its origin after the rebuild.
        itemRoot.transform.localPosition = Vector3.zero;

    }

    public override void AfterPopup()
    {
        PopupManage.PopupShowModel(dialogManager.GetCanvas());
    }


}
