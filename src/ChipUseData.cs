/*
 * Four chip slot names saved under one Easy Save key. Each slot is an empty string until set, and
 * loading before any save returns that empty state.
 */
using UnityEngine;

public class ChipUseData
{
    //界面添加的芯片名字
    public string chip1Name = "";
    public string chip2Name = "";
    public string chip3Name = "";
    public string chip4Name = "";
    public static string key = "ChipUseData";
    
    public static ChipUseData GetChipUseData()
    {
        return ES3.Load(key, new ChipUseData());
    }
    

    public static void SetChipUseData(ChipUseData chipUseData)
    {
        ES3.Save(key, chipUseData);
    }
    
}
