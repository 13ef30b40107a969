/*
 * Saved list of unlocked chip names under one fixed Easy Save key. Loading before any save returns
 * an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChipUnlockData
{
    public static string key = "ChipUnlockData";
    public List<string> chipUnlockList = new List<string>();

    public static ChipUnlockData GetChipUnlockData()
    {
        return ES3.Load(key, new ChipUnlockData());
    }
    
    public static void SetChipUnlockData(ChipUnlockData chipUnlockData)
    {
        ES3.Save(key, chipUnlockData);
    }
}
