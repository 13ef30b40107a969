/*
 * Saves and loads the list of chest slot records as a whole under a single ES3 key.
 */
using System.Collections.Generic;

public class ChestListLocalItem
{
    public ChestType chestType;
    public bool beginCountdown;
    public int beginTime;
    public bool existBox;
    public int location;
}

public class HomeViewChestListLocality
{
    /// <summary>
    ///  本地存储唯一key
    /// </summary>
    public static string key = "BoxListLocalityData";

    public static List<ChestListLocalItem> GetHomeViewChestListLocality()
    {
        // Returns a new empty list when nothing has been saved under the key yet.
        return ES3.Load<List<ChestListLocalItem>>(key,new List<ChestListLocalItem>());
    }

    public static void SetHomeViewChestListLocality(List<ChestListLocalItem> homeViewChestListLocality)
    {
        ES3.Save<List<ChestListLocalItem>>(key,homeViewChestListLocality);
    }
}
