/// <summary>
/// Holds per-tank saved progress (unlock flag, level, debris count), loaded and saved through ES3
/// under a string key. The default tank always reads as unlocked.
/// </summary>
public class TankLocalityData
{
    public bool isUnlock; //是否解锁
    public int level = 1; //坦克等级
    public int debrisAmount; //碎片数量


    public static TankLocalityData GetLocalityData(string tankName)
    {
        var data = ES3.Load<TankLocalityData>(tankName, new TankLocalityData());
        if (tankName == TankUnlockData.defaultTankName) //默认坦克是永久解锁的
        {
            data.isUnlock = true;
        }

        return data;
    }

    public static void SetLocalityData(string key, TankLocalityData tankLocalityData)
    {
        ES3.Save(key, tankLocalityData);
    }
}
