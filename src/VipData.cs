/*
 * Holds the VIP tables: per-level perk counts in VipConfig, and the login, task and video
 * thresholds that VipData pairs with a saved progress record. GetVipLocalityData loads that record
 * and counts at most one login per calendar day, saving the record whenever it counts one.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BridaRa;

class VipConfig
{
    public static string oneFunctionDescribe = "1.商店视频领取金币次数:";
    /// <summary>
    /// Each level adds one shop-video coin claim, one diamond claim and five stamina exchanges:
    /// level 1 gives 10, 10, 15 and level 7 gives 16, 16, 45.
    /// </summary>
    private static VipConfig Vip1 = new VipConfig(10,10,15);
    private static VipConfig Vip2 = new VipConfig(11,11,20);
    private static VipConfig Vip3 = new VipConfig(12,12,25);
    private static VipConfig Vip4 = new VipConfig(13,13,30);
    private static VipConfig Vip5 = new VipConfig(14,14,35);
    private static VipConfig Vip6 = new VipConfig(15,15,40);
    private static VipConfig Vip7 = new VipConfig(16,16,45);
    
    public int shopVideoAddMoneyNumber;
    public int shopVideoAddDiamondNumber;
    public int staminaExchangeCount;

    public string twoFunctionDescribe = "2.商店视频领取钻石次数:";
    public string threeFunctionDescribe = "3.体力兑换数量";

    public VipConfig(int functionNumber1, int functionNumber2, int functionNumber3)
    {
        shopVideoAddMoneyNumber = functionNumber1;
        shopVideoAddDiamondNumber = functionNumber2;
        staminaExchangeCount = functionNumber3;
    }

    public static VipConfig GetVipLevelData(int level)
    {
        // Any level outside 1..7, such as 0 or 8, falls back to the level 1 values.
        VipConfig vipConfig = Vip1;
        switch (level)
        {
            case 1:
                vipConfig = Vip1;
                break;
            case 2:
                vipConfig = Vip2;
                break;            
            case 3:
                vipConfig = Vip3;
                break;            
            case 4:
                vipConfig = Vip4;
                break;            
            case 5:
                vipConfig = Vip5;
                break;            
            case 6:
                vipConfig = Vip6;
                break;
            case 7:
                vipConfig = Vip7;
                break;
        }

        return vipConfig;
    }
}

public class VipUpgradeData
{
    public int loginDay;
    public int taskActive;
    public int videoCount;
    /// <summary>
    /// Timestamp of the last counted login; 0 means none yet.
    /// </summary>
    public int time;
}

public class VipData
{
    public static string dataKey = "VipLocalityData";

    /// <summary>
    /// Index i of the three lists is what a player needs to reach VIP level i+2; all three must be
    /// met, and the lists must stay the same length. Meeting index 0 (1 login day, taskActive of 1,
    /// 3 videos) gives level 2.
    /// </summary>
    public static List<int> loginDays =  new List<int>()
    {
        1, 3, 5, 7, 10, 15
    };
    public static List<int> taskActives = new List<int>()
    {
        1, 5, 10, 15, 25, 36
    };
    public static List<int> videoCounts = new List<int>()
    {
        3, 7, 15, 25, 37, 50
    };

    public static VipUpgradeData GetVipLocalityData()
    {
        // With no saved record a blank one is used, so a new player counts login day 1 on the
        // first call.
        VipUpgradeData vipUpgradeData = ES3.Load(dataKey, defaultValue: new VipUpgradeData());
        int now = TimeManager.DateTimeToStamp(DateTime.Now.Date);
        // The stored time is compared with the start of today: a record stamped yesterday counts a
        // new login day, while a second call today finds a time past midnight and changes nothing.
        if (vipUpgradeData.time == 0 || vipUpgradeData.time < now)
        {
            vipUpgradeData.time = TimeManager.NowTime();
            vipUpgradeData.loginDay += 1;
            SetVipLocalityData(vipUpgradeData);
        }
        return vipUpgradeData;
    }

    public static void SetVipLocalityData(VipUpgradeData vipUpgradeData)
    {
        ES3.Save(dataKey, vipUpgradeData);
    }
}
