/*
 * Defines the chest event names, the per-reward and per-chest settings, and a ScriptableObject
 * asset that holds every chest configuration. HomeViewChestList loads the asset from Resources
 * once, stores each entry in a static slot by its chest type, and hands those shared instances out
 * through GetChestItemConfig. A chest's GetAwardsResult turns its reward settings into concrete
 * awards. Settings with no positive weight are granted every time, and one weighted setting is
 * drawn by a roll over the summed weights.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Holds the string names of the chest-opened and chest-open-time-changed events as mutable static
/// fields.
/// </summary>
public class ChestEvent
{
    /// <summary>
    /// 宝箱开启事件
    /// </summary>
    public static String CHEST_OPENED = "CHEST_OPENED";

    /// <summary>
    /// 宝箱开启时间变更事件
    /// </summary>
    public static String CHEST_OPEN_TIME_CHANGE = "CHEST_OPEN_TIME_CHANGE";
}

/// <summary>
/// 各奖励配置
/// </summary>
[Serializable]
public class ChestAwardSettingItem
{
    /// <summary>
    /// 权重(必须大于0)
    /// </summary>
    public int weight = 0;

    public float odds = 1;
    /// <summary>
    /// 最大值
    /// </summary>
    public int max = 1;

    /// <summary>
    /// 最小值
    /// </summary>
    public int min = 1;

    /// <summary>
    /// 获得
    /// </summary>
    public AwardType awardType;

    public String skinIdForFragment = "";

    /// <summary>
    /// Builds one award of this setting's type. Coin, diamond and fragment awards get an amount
    /// drawn inclusively between min and max, and any other type keeps the amount the new object
    /// starts with.
    /// </summary>
    public AwardViewItemData GetAward()
    {
        AwardViewItemData awardViewItemData = new AwardViewItemData();
        awardViewItemData.type = awardType;
        if (awardType == AwardType.COIN)
        {
            // Unity's integer Random.Range excludes its upper bound, so max + 1 makes max
            // reachable: min 2 and max 4 yields 2, 3 or 4.
            awardViewItemData.amount = Random.Range(min, max + 1);
        }
        else if (awardType == AwardType.DIAMOND)
        {
            awardViewItemData.amount = Random.Range(min, max + 1);
        }
        else if (awardType == AwardType.FRAGMENT)
        {
            awardViewItemData.amount = Random.Range(min, max + 1);
            // Fragment awards also get a skin id from RandomSkinIdForFragment.
            awardViewItemData.skinId = RandomSkinIdForFragment.GetSkidId();
        }

        return awardViewItemData;
    }
}

/// <summary>
/// 一个配置对象描述
/// </summary>
[Serializable]
public class ChestAwardsConfig
{
    /// <summary>
    ///  占所有宝箱的权重
    /// </summary>
    [Tooltip("占所有宝箱的权重")] public int weight = 1;

    /// <summary>
    /// cd 
    /// </summary>
    [Tooltip("打开cd 单位:秒")] public int cd = 10;

    /// <summary>
    /// 宝箱类型
    /// </summary>
    [Tooltip("宝箱类型")] public ChestType type;

    /// <summary>
    /// 图片
    /// </summary>
    [Tooltip("图片")] public Sprite boxSprite;

    /// <summary>
    /// 宝箱模型
    /// </summary>
    [Tooltip("宝箱模型")] public GameObject boxModel;

    /// <summary>
    /// 出售价格
    /// </summary>
    [Tooltip("出售价格")] public int sellPrice = 500;

    /// <summary>
    /// 所有奖励列表
    /// </summary>
    [Tooltip("所有奖励列表")] public List<ChestAwardSettingItem> awardSettingItems = new();

    /// <summary>
    /// Returns the guaranteed awards first, then at most one weighted award; an empty settings list
    /// gives an empty list.
    /// </summary>
    public List<AwardViewItemData> GetAwardsResult()
    {
        List<AwardViewItemData> awardViewItemDatas = new List<AwardViewItemData>();

        //权重 集合
        List<ChestAwardSettingItem> chestAwardSettingItemListPr = new List<ChestAwardSettingItem>();
        int totalWeight = 0; //总权重
        //计算总权重 并讲存在概率的奖励放入集合
        for (int i = 0; i < awardSettingItems.Count; i++)
        {
            ChestAwardSettingItem chestAwardSettingItem = awardSettingItems[i];
            // Settings with weight zero or below skip the draw and are granted on every call; only
            // positive weights enter the pool and the total.
            if (chestAwardSettingItem.weight > 0)
            {
                totalWeight += chestAwardSettingItem.weight;
                chestAwardSettingItemListPr.Add(chestAwardSettingItem);
            }
            else
            {
                AwardViewItemData award = chestAwardSettingItem.GetAward();
                if (award != null)
                {
                    awardViewItemDatas.Add(award);
                }
            }
        }

        //单独执行概率抽奖机制 可获得某一个結果 但不影响上一個
        //权重
        float random = Random.Range(0f, 1f) * totalWeight;
        // Walks the pool, subtracting each weight the roll exceeds. With weights 3 and 7 and a
        // roll of 0.45, 4.5 passes the first item (leaving 1.5) and lands on the second. An empty
        // pool picks nothing.
        for (int i = 0; i < chestAwardSettingItemListPr.Count; i++)
        {
            ChestAwardSettingItem chestAwardSettingItem = chestAwardSettingItemListPr[i];
            // The comparison is strict, so a roll exactly equal to the remaining weight selects
            // this item.
            if (random > chestAwardSettingItem.weight)
            {
                random -= chestAwardSettingItem.weight;
            }
            else
            {
                AwardViewItemData award = chestAwardSettingItem.GetAward();
                //获得概率抽中的奖励
                if (award != null)
                {
                    awardViewItemDatas.Add(award);
                    // Stopping here keeps the weighted draw to one award.
                    break;
                }
            }
        }

        return awardViewItemDatas;
    }
}

/// <summary>
/// Asset listing one ChestAwardsConfig per chest type, loaded by the name ChestConfigAsset from a
/// Resources folder; the static members cache its entries for the whole game.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "ChestConfigAsset", menuName = "宝箱配置")]
public class HomeViewChestList : ScriptableObject
{
    public List<ChestAwardsConfig> chestItemData = new List<ChestAwardsConfig>();

    public static bool isInit = false;
    /// <summary>
    /// Each slot starts as an empty config (weight 1, cd 10, no awards), so a type missing from the
    /// asset still yields an object with no rewards.
    /// </summary>
    public static ChestAwardsConfig normalChestAwardsConfig = new ChestAwardsConfig();
    public static ChestAwardsConfig higherChestAwardsConfig = new ChestAwardsConfig();
    public static ChestAwardsConfig ultimateChestAwardsConfig = new ChestAwardsConfig();
    public static ChestAwardsConfig normalGoldChestAwardsConfig = new ChestAwardsConfig();
    public static ChestAwardsConfig normalDiamondChestAwardsConfig = new ChestAwardsConfig();
    public static ChestAwardsConfig normalFragmentChestAwardsConfig = new ChestAwardsConfig();

    public static void InitChestConfig()
    {
        if (!isInit)
        {
            // The flag is set before loading, so an early return below still counts as initialised
            // and later calls do not retry.
            isInit = true;
            HomeViewChestList homeViewChestList = Resources.Load<HomeViewChestList>("ChestConfigAsset");
            List<ChestAwardsConfig> chestAwardsConfigs = homeViewChestList.chestItemData;
            // Fewer than five entries logs an error and leaves every slot at its empty default.
            if (chestAwardsConfigs.Count < 5)
            {
                Debug.Log("InitChestConfig错误");
                return;
            }

            for (int i = 0; i < chestAwardsConfigs.Count; i++)
            {
                ChestAwardsConfig chestAwardsConfig = chestAwardsConfigs[i];
                // If two entries share a type, the later one wins.
                switch (chestAwardsConfig.type)
                {
                    case ChestType.NORMAL:
                        normalChestAwardsConfig = chestAwardsConfig;
                        break;
                    case ChestType.HIGHER:
                        higherChestAwardsConfig = chestAwardsConfig;
                        break;
                    case ChestType.ULTIMATE:
                        ultimateChestAwardsConfig = chestAwardsConfig;
                        break;
                    case ChestType.NORMAL_GOLD:
                        normalGoldChestAwardsConfig = chestAwardsConfig;
                        break;
                    case ChestType.NORMAL_DIAMOND:
                        normalDiamondChestAwardsConfig = chestAwardsConfig;
                        break;
                    case ChestType.NORMAL_FRAGMENT:
                        normalFragmentChestAwardsConfig = chestAwardsConfig;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Initialises on first use and returns the cached shared instance, so changes to the result
    /// are seen by every later caller; an unmatched type gets a fresh empty config.
    /// </summary>
    public static ChestAwardsConfig GetChestItemConfig(ChestType type)
    {
        if (!isInit)
        {
            InitChestConfig();
        }

        ChestAwardsConfig chestAwardsConfig = new ChestAwardsConfig();
        switch (type)
        {
            case ChestType.NORMAL:
                chestAwardsConfig = normalChestAwardsConfig;
                break;
            case ChestType.HIGHER:
                chestAwardsConfig = higherChestAwardsConfig;
                break;
            case ChestType.ULTIMATE:
                chestAwardsConfig = ultimateChestAwardsConfig;
                break;
            case ChestType.NORMAL_GOLD:
                chestAwardsConfig = normalGoldChestAwardsConfig;
                break;
            case ChestType.NORMAL_DIAMOND:
                chestAwardsConfig = normalDiamondChestAwardsConfig;
                break;
            case ChestType.NORMAL_FRAGMENT:
                chestAwardsConfig = normalFragmentChestAwardsConfig;
                break;
        }

        return chestAwardsConfig;
    }
}
