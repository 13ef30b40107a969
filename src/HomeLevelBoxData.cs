/*
 * Saved level-box progress under one Easy Save key. getBoxLevel starts at 3 and is the level the
 * current level must exceed before the next box is granted.
 */
using UnityEngine;

public class HomeLevelBoxData
{
    public static string dataKey = "HomeLevelBoxData";

    public bool isGetBox = false;
    public int getBoxLevel = 3;

    public static HomeLevelBoxData GetHomeLevelBoxData()
    {
        return ES3.Load(dataKey, new HomeLevelBoxData());
    }

    public static void SetHomeLevelBoxData(HomeLevelBoxData homeLevelBoxData)
    {
        ES3.Save(dataKey, homeLevelBoxData);
    }
}
