/*
 * Holds the chip definitions as a ScriptableObject asset and exposes them through static lists.
 * InitChipConfig loads the asset from Resources once and fills staticItemList and allChipName. The
 * lookup, the name list and the random pick all read those static lists, so they see empty lists
 * until InitChipConfig has run.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ChipConfigItem
{
    [Tooltip("名字")]
    public string name;
    [Tooltip("商店名字")]
    public string shopName;
    [Tooltip("碎片钻石价格")]
    public int debrisValue;
    [Tooltip("芯片秘钥")]
    public string chipKey;
    [Tooltip("属性提升")]
    public string addPropertyLabel;
    [Tooltip("基础属性提升")]
    public int addBaseProperty;
    [Tooltip("升级属性提升")]
    public int upgradeProperty;
    public Sprite chipSprite;
}


[CreateAssetMenu(fileName = "ChipConfigAsset", menuName = "芯片配置")]
public class ChipConfig : ScriptableObject
{
    public List<ChipConfigItem> itemList = new List<ChipConfigItem>();

    /// <summary>
    /// This guard makes InitChipConfig load the asset and add the names only once per run.
    /// </summary>
    public static bool isInit = false;
    
    public static List<ChipConfigItem> staticItemList = new List<ChipConfigItem>();

    public static List<string> allChipName = new List<string>();
    
    #region 静态方法
    
    //芯片配置
    public static void InitChipConfig()
    {
        if (!isInit)
        {
            isInit = true;
            
            ChipConfig chipConfigAsset = Resources.Load<ChipConfig>("chipConfigAsset");
            // The static list is the asset's own list object, not a copy.
            staticItemList = chipConfigAsset.itemList;

            for (int i = 0; i < staticItemList.Count; i++)
            {
                allChipName.Add(staticItemList[i].name);
            }
            
            Debug.Log("初始化ChipConfig啦");
        }
    }
    
    //获取芯片配置
    public static ChipConfigItem GetChipConfig(string chipName)
    {
        for (int i = 0; i < staticItemList.Count; i++)
        {
            ChipConfigItem tempItem = staticItemList[i];
            if (tempItem.name == chipName)
            {
                return tempItem;
            }
        }
        
        Debug.Log("错误的芯片名字：" + chipName);

        // A name that is not found falls back to the first entry, so the list must not be empty.
        return staticItemList[0];
    }
    
    //芯片所有名字
    public static List<string> GetAllChipName()
    {
        // This returns the shared list itself, so a caller that changes it changes it for every
        // user.
        return allChipName;
    }
    
    //随机芯片
    public static List<string> GetRandomChipName(int randomNumber)
    {
        List<string> tempRandomChipConfigList = new List<string>();
        
        // The picks work on a copy so removals don't touch allChipName. Each picked name is
        // removed, so no name repeats, and randomNumber must not exceed the chip count.
        List<string> tempBaseParent = new List<string>();
        
        for (int i = 0; i < allChipName.Count; i++)
        {
            tempBaseParent.Add(allChipName[i]);
        }

        for (int j = 0; j < randomNumber; j++)
        {
            int i = Random.Range(0, tempBaseParent.Count);
            tempRandomChipConfigList.Add(tempBaseParent[i]);
            tempBaseParent.Remove(tempBaseParent[i]);
        }
        
        return tempRandomChipConfigList;
    }
    



    #endregion

}
