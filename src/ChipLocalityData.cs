/*
 * Per-chip saved state (unlock flag, fragment count, level) is read and written with Easy Save
 * under a key the caller gives. A missing key yields a fresh object at level 1.
 */
using UnityEngine;

public class ChipLocalityData
{
    public bool isUnlock;
    public int debrisAmount;
    public int level = 1;
    //获取芯片的本地化数据
    public static ChipLocalityData GetLocalityData(string chipName)
    {
        return ES3.Load(chipName, new ChipLocalityData());
    }


    //写入芯片的本地化数据
    public static void SetLocalityData(string key, ChipLocalityData chipLocalityData)
    {
        ES3.Save(key, chipLocalityData);
    }
    


}
