// Stage player data: the current level's stage row gives the wingmen; null means none (use the adjutant list).
using System;
using System.Collections.Generic;
using TDSTK;

[Serializable]
public class StageWingman
{
    public string Name;
    public int Hp;
}

[Serializable]
public class StagePlayerData
{
    public List<StageWingman> WingmanList = new List<StageWingman>();
}

public static class StageDataManager
{
    public static StagePlayerData GetPlayerData()
    {
        StagePlayerData data = StageManager.GetStageDataByLevel(GameManager.GetLevel())?.playerData;
        return data == null || data.WingmanList == null || data.WingmanList.Count == 0 ? null : data;
    }
}
