/*
 * Dialog that lists every unlocked chip as a selectable row for one chip slot, and closes itself
 * when a row broadcasts a chip change. The slot index arrives as boxed dialog data and is handed
 * to each row.
 */
using TMPro;
using UnityEngine;

public class ChangeChipView : BridaRa.Dialog.DialogBase
{
    public GameObject itemRoot;
    public GameObject itemPrefab;

    private void Start()
    {
        // The dialog data is the boxed slot index supplied by the opener; it is cast back to int
        // when passed to each row.
        var slotIndex = GetData<object>();
        var data = ChipUnlockData.GetChipUnlockData();
        var chipUnlockList = data.chipUnlockList;

        // Removes any children already under itemRoot, so only the rows created below remain.
        CommonFunction.RemoveAllChildNode(itemRoot.transform);
        for (int i = 0; i < chipUnlockList.Count; i++)
        {
            var item = Instantiate(itemPrefab.gameObject, Vector3.zero, gameObject.transform.rotation, itemRoot.transform);
            var changeChipViewItem = item.GetComponent<ChangeChipViewItem>();
            changeChipViewItem.SetSelfData(chipUnlockList[i], (int)slotIndex);
        }
    }

    private void RefreshItem()
    {
    }

    private void OnEnable()
    {
        // Subscribes only while enabled, and OnDisable removes the same handler, so a hidden
        // dialog does not react to ChangeChip.
        BridaRa.EventManager.AddListener<string>(GameUIEvent.ChangeChip, CloseSelf); 
    }

    private void OnDisable()
    {
        BridaRa.EventManager.RemoveListener<string>(GameUIEvent.ChangeChip, CloseSelf);
    }

    public void CloseSelf(string name)
    {
        CloseView();
    }
}
