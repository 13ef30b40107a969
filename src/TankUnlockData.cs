/*
 * Holds which tanks are unlocked and which fill the main and two assistant slots, persisted with
 * Easy Save under the key TankUnlockData; a fresh instance unlocks tank3, makes it the main tank
 * and leaves both assistant names empty.
 */
using System.Collections.Generic;

/**
 * 战车解锁数据对象
 */
public class TankUnlockData
{
    // 默认解锁战车
    public static string defaultTankName = "tank3";

    public static string key = "TankUnlockData";
    // 解锁战车列表
    public List<string> tankUnlockList;
    // 主战车名称
    public string mainOfficerTankName;
    // 左侧副战车的名称
    public string leftAssistantOfficerTankName;
    // 右侧副战车的名称
    public string rightAssistantOfficerTankName;

    public TankUnlockData()
    {
        tankUnlockList = new List<string> {defaultTankName};
        this.mainOfficerTankName = defaultTankName;
        this.leftAssistantOfficerTankName = "";
        this.rightAssistantOfficerTankName = "";
    }
    
    // 增加解锁战车
    public static void AddUnlockTank(List<string> list, string tankName)
    {
        if (!CommonFunction.ListContainString(list, tankName))
        {
            list.Add(tankName);
        }
    }

    // 获取当前的战车数据
    public static TankUnlockData GetTankUnlockData()
    {
        // The freshly built default is what ES3 returns when nothing is saved under the key yet.
        return ES3.Load(key, new TankUnlockData());
    }
    
    // 设置战车解锁数据
    public static void SetTankUnlockData(TankUnlockData tankUnlockData)
    {
        // A main tank name equal to the empty string is never written, so such a save leaves the
        // stored record unchanged.
        if(tankUnlockData.mainOfficerTankName == "")return;
        ES3.Save(key, tankUnlockData);
    }
}
