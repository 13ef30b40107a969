/*
 * Stores the player's persistent progress through ES3 under fixed string keys, and the constants
 * below are the defaults when a key has never been saved. Each Add method reads the stored value,
 * adds to it and saves it back. The money, diamond and stamina methods then broadcast a UI change
 * event. Positive money, diamond and level gains also raise the matching achievement counters. VIP
 * level is not read from storage but derived from the VIP progress data on every call.
 */
using System.Collections.Generic;
using BridaRa;

public class LocalityData
{
    /// <summary>
    /// This is a boxed tuple of five ints, so reading it needs a cast to exactly (int, int, int,
    /// int, int).
    /// </summary>
    public static readonly object DefaultPlayerData = (0, 0, 0, 1, 1);
}

public static class GamePlayerData
{
    /// <summary>
    /// The getters below return these values when nothing has been saved yet, so a fresh player
    /// starts with 30 stamina at level 1.
    /// </summary>
    private const int Money = 0;
    private const int Diamond = 0;
    private const int Stamina = 30;
    private const int VipLevel = 1;
    private const int Level = 1;
    private const int ExitTime = 0;
    private const int bossLevel = 1;
    private const int waveLevel = 1;
    private const int ResidueStaminaRecoverTime = 0;
    private const string OldPlayer = "oldPlayer";

    public static bool GetOldPlayer()
    {
        // Returns false until SetOldPlayer has run once on this save.
        return ES3.Load<bool>(OldPlayer, false);
    }

    public static void SetOldPlayer()
    {
        ES3.Save<bool>(OldPlayer, true);
    }

    public static int GetMoney()
    {
        return ES3.Load<int>("money", Money);
    }

    public static void AddMoney(int addMoney)
    {
        // A negative amount subtracts, and the result is saved exactly as computed.
        int money = GetMoney();
        money += addMoney;
        ES3.Save<int>("money", money);
        // Listeners see the new total because it is saved before the broadcast.
        EventManager.Broadcast(GameUIEvent.CoinChange);
        // Only gains count toward the gold achievement, so spending never lowers it.
        if (addMoney > 0)
        {
            AchievementData achievementData = AchievementData.GetAchievementLocalityData();
            achievementData.achievementGold.proceedCount += addMoney;
            AchievementData.SetAchievementLocalityData(achievementData);
        }
    }

    public static int GetDiamond()
    {
        return ES3.Load<int>("diamond", Diamond);
    }

    public static void AddDiamond(int addDiamond)
    {
        int diamond = GetDiamond();
        diamond += addDiamond;
        ES3.Save<int>("diamond", diamond);
        EventManager.Broadcast(GameUIEvent.DiamondChange);
        if (addDiamond > 0)
        {
            AchievementData achievementData = AchievementData.GetAchievementLocalityData();
            achievementData.achievementDiamond.proceedCount += addDiamond;
            AchievementData.SetAchievementLocalityData(achievementData);
        }
    }

    public static int GetStamina()
    {
        return ES3.Load<int>("stamina", Stamina);
    }

    public static void AddStamina(int addStamina)
    {
        int stamina = GetStamina();
        stamina += addStamina;
        ES3.Save<int>("stamina", stamina);
        EventManager.Broadcast(GameUIEvent.StaminaChange);
    }

    public static int GetVipLevel()
    {
        VipUpgradeData vipUpgradeData = VipData.GetVipLocalityData();
        List<int> loginDays = VipData.loginDays;
        List<int> taskActives = VipData.taskActives;
        List<int> videoCounts = VipData.videoCounts;
        int level = VipLevel;
        // Walks the VIP tiers in order: each tier whose login days, task activity and video count
        // are all met adds one level, and the first unmet tier stops the count. The three lists
        // are indexed together, so taskActives and videoCounts need at least as many entries as
        // loginDays. For example, with loginDays {1,3}, taskActives {0,5}, videoCounts {0,2} and
        // progress of 3 days, 4 activity and 9 videos, tier 1 passes and tier 2 fails on activity,
        // giving level 2.
        for (int i = 0; i < loginDays.Count; i++)
        {
            if (vipUpgradeData.loginDay < loginDays[i] || vipUpgradeData.taskActive < taskActives[i] || vipUpgradeData.videoCount < videoCounts[i])
            {
                break;
            }
            level++;
        }
        return level;
    }

    public static void AddVipLevel(int level)
    {
        int vipLevel = GetVipLevel();
        vipLevel += level;
        // GetVipLevel recomputes the level from progress data and does not read this key back.
        ES3.Save<int>("vipLevel", vipLevel);
    }

    public static int GetExitTime()
    {
        return ES3.Load<int>("exitTime", ExitTime);
    }

    public static void SetExitTime(int time)
    {
        ES3.Save<int>("exitTime", time);
    }

    public static int GetResidueStaminaRecoverTime()
    {
        return ES3.Load<int>("residueStaminaRecoverTime", ResidueStaminaRecoverTime);
    }

    public static void SetResidueStaminaRecoverTime(int time)
    {
        ES3.Save<int>("residueStaminaRecoverTime", time);
    }

    public static int GetLevel()
    {
        return ES3.Load<int>("level", Level);
    }

    public static void AddLevel(int count)
    {
        // Level, boss level and wave level each have a Set method for absolute values and an Add
        // method for relative ones, and only level gains feed an achievement.
        SetLevel(GetLevel() + count);
        if (count > 0)
        {
            AchievementData achievementData = AchievementData.GetAchievementLocalityData();
            achievementData.achievementPassLevel.proceedCount += count;
            AchievementData.SetAchievementLocalityData(achievementData);
        }
    }

    public static void SetLevel(int count)
    {
        ES3.Save<int>("level", count);
    }

    public static int GetBossLevel()
    {
        return ES3.Load<int>("bossLevel", bossLevel);
    }

    public static void AddBossLevel(int count)
    {
        SetBossLevel(GetBossLevel() + count);
    }

    public static void SetBossLevel(int count)
    {
        ES3.Save<int>("bossLevel", count);
    }

    public static int GetWaveLevel()
    {
        return ES3.Load<int>("waveLevel", waveLevel);
    }

    public static void AddWaveLevel(int count)
    {
        SetWaveLevel(GetWaveLevel() + count);
    }

    public static void SetWaveLevel(int count)
    {
        ES3.Save<int>("waveLevel", count);
    }
}
