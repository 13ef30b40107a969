/*
 * Holds the home shop's per-day state, saved as one object under a single Easy Save key. It stores
 * counts of ad rewards and refreshes used today, plus four tank and four chip offers, each a name
 * list paired by index with a bought-flag list. GetHomeShopEveryDayData is the read path every
 * shop script uses, and it rolls the state over on the first read of a new day.
 * SetHomeShopEveryDayData writes the whole object back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BridaRa;

[Serializable]
public class HomeShopEveryDayData
{

    public static string homeShopEveryDayDataKey = "homeShopEveryDayData";
    public int shopAddMoneyGetNumber;
    public int shopAddDiamondGetNumber;
    public int shopTankRefresh;
    public int shopClipRefresh;
    //拿时间判断     
    public long time;

    public List<string> shopTankDebrisList = new List<string>();
    public List<bool> shopTankDebrisBuyList = new List<bool>();
    public List<string> shopChipDebrisList = new List<string>();
    public List<bool> shopChipDebrisBuyList = new List<bool>();
    /// <summary>
    /// 获取今日数据 如果没有则从表格获取
    /// </summary>
    /// <returns></returns>
    public static HomeShopEveryDayData GetHomeShopEveryDayData()
    {
        // With no saved entry a fresh object is used, whose time is 0, so the check below resets
        // it.
        HomeShopEveryDayData homeShopEveryDayData = ES3.Load(homeShopEveryDayDataKey, new HomeShopEveryDayData());
        int todayMinTimeDay = TimeManager.DateTimeToStamp(DateTime.Now.Date);
        DateTime tommarMinTimeDay = DateTime.Now.AddDays(1);
        int tommarMinTimeDayStamp = TimeManager.DateTimeToStamp(new DateTime(tommarMinTimeDay.Year, tommarMinTimeDay.Month, tommarMinTimeDay.Day));
        // For example, data stamped yesterday evening falls below today's midnight stamp, so all
        // counters return to 0 and new offers are drawn; a stamp from earlier today leaves
        // everything as saved.
        if (homeShopEveryDayData.time == 0 || homeShopEveryDayData.time < todayMinTimeDay)
        {

            int timeStamp = TimeManager.DateTimeToStamp(DateTime.Now);
            homeShopEveryDayData.time = timeStamp;
            homeShopEveryDayData.shopAddMoneyGetNumber = 0;
            homeShopEveryDayData.shopAddDiamondGetNumber = 0;
            homeShopEveryDayData.shopTankRefresh = 0;
            homeShopEveryDayData.shopClipRefresh = 0;
            homeShopEveryDayData.shopTankDebrisList = TankConfig.GetRandomTankName(4);
            homeShopEveryDayData.shopTankDebrisBuyList = new List<bool>() { false, false, false, false };
            homeShopEveryDayData.shopChipDebrisList = ChipConfig.GetRandomChipName(4);
            homeShopEveryDayData.shopChipDebrisBuyList = new List<bool>() { false, false, false, false };
            Debug.Log("今日重置" + homeShopEveryDayDataKey + "数据");
            SetHomeShopEveryDayData(homeShopEveryDayData);
        }
        return homeShopEveryDayData;

    }
    public static void SetHomeShopEveryDayData(HomeShopEveryDayData homeShopEveryDayData)
    {
        ES3.Save(homeShopEveryDayDataKey, homeShopEveryDayData);
    }

}
