/*
 * A panel that rebuilds its chip list as HomeChipItem cards each time it is enabled, with unlocked
 * chips first.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BridaRa;

public class HomeChipManager : PanelInstance
{
    public GameObject itemRoot;
    public GameObject homeChipItem;
    

    private void OnEnable()
    {
        RefreshUi();
    }

    //刷新UI
    private void RefreshUi()
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink during this
        // loop.
        for (int i = 0; i < itemRoot.transform.childCount; i++)
        {
            Destroy(itemRoot.transform.GetChild(i).gameObject);
        }

        List<string> unlockChipName = ChipUnlockData.GetChipUnlockData().chipUnlockList;
        
        //获取所有索引
        List<string> allChipName = ChipConfig.GetAllChipName();

        // Holds config names missing from the unlock list; they follow the unlocked ones in config
        // order.
        List<string> baseChipName = new List<string>();
        
        for (int i = 0; i < allChipName.Count; i++)
        {
            string chipName = allChipName[i];
            if (!unlockChipName.Contains(chipName))
            {
                baseChipName.Add(chipName);
            }
        }

        for (int i = 0; i < unlockChipName.Count; i++)
        {
            // An unlocked name that is not in the config makes GetChipConfig fall back to its
            // first entry.
            Instantiate(homeChipItem, Vector3.zero, transform.rotation, itemRoot.transform).GetComponent<HomeChipItem>().
                SetChipItemData(ChipConfig.GetChipConfig(unlockChipName[i]));
        }
        
        for (int i = 0; i < baseChipName.Count; i++)
        {
            Instantiate(homeChipItem, Vector3.zero, transform.rotation, itemRoot.transform).GetComponent<HomeChipItem>().
                SetChipItemData(ChipConfig.GetChipConfig(baseChipName[i]));
        }
    }
}
