/*
 * Keeps the tank table as a ScriptableObject asset and exposes it through static lookups.
 * InitTankConfig loads the asset from Resources once, guarded by isInit, and fills the static item
 * list and name list that GetTankConfig, GetAllTankName and GetRandomTankName read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TankConfigAsset", menuName = "坦克配置")]
public class TankConfig : ScriptableObject
{
    public List<TankConfigItem> itemList = new List<TankConfigItem>();
    public static bool isInit = false;

    //静态数据全局配置表
    public static List<TankConfigItem> staticItemList = new List<TankConfigItem>();
    public static List<string> allTankName = new List<string>();


    public static void InitTankConfig()
    {
        if (!isInit)
        {
            isInit = true;
            // The asset must be at Resources/TankConfigAsset. The static list is the asset's own
            // list object, not a copy.
            staticItemList = Resources.Load<TankConfig>("TankConfigAsset").itemList; //读取的是咱们自定义的数据结构！
            for (int i = 0; i < staticItemList.Count; i++)
            {
                // allTankName keeps config order and is filled only here.
                allTankName.Add(staticItemList[i].name);
            }
        }
    }

    public static TankConfigItem GetTankConfig(string tankName)
    {
        InitTankConfig();
        for (int i = 0; i < staticItemList.Count; i++)
        {
            TankConfigItem data = staticItemList[i];
            if (data.name == tankName)
            {
                return data;
            }
        }


        // An unknown name returns the first entry rather than null, so callers get a config
        // whenever the table has entries.
        return staticItemList[0];
    }

    /// <summary>
    /// Does not call InitTankConfig, so it returns an empty list until something has loaded the
    /// table.
    /// </summary>
    public static List<string> GetAllTankName()
    {
        return allTankName;
    }

    /// <summary>
    /// Draws without replacement from a copy: each pick is removed, so no name repeats, and
    /// randomNumber must not exceed the name count. For example, 2 from A, B, C may give C, A.
    /// </summary>
    public static List<string> GetRandomTankName(int randomNumber)
    {
        List<string> randomName = new List<string>();
        List<string> tempAllTankName = new List<string>();
        for (int i = 0; i < allTankName.Count; i++)
        {
            tempAllTankName.Add(allTankName[i]);
        }

        for (int i = 0; i < randomNumber; i++)
        {
            int tempIndex = UnityEngine.Random.Range(0, tempAllTankName.Count);
            randomName.Add(tempAllTankName[tempIndex]);
            tempAllTankName.Remove(tempAllTankName[tempIndex]);
        }

        return randomName;
    }
}

[Serializable]
public class TankConfigItem
{
    [Tooltip("名字")] public string name;
    [Tooltip("商店名字")] public string shopName;

    [Tooltip("坦克品质")] //特质：英雄、史诗等
    public TankTrait tankTrait;

    [Tooltip("碎片钻石价格")] public int debrisValue;

    [Tooltip("储存单个坦克数据秘钥")] //记录数据的时候利用的key,与name的区别是如果方便改中文显示。
    public string tankKey;

    //模型预览预制体
    public GameObject previewTankGameObject;

    public Sprite generalAttackIcon1;
    public Sprite generalAttackIcon2;
    public Sprite generalAttackIcon3;
    public Sprite ultAttackIcon;


    public int attack;
    public int blood;
    public float moveSpeed;


    public Sprite matchingSprite; //匹配头像
}
