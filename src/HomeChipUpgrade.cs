/*
 * Upgrade result dialog. On Start it reads the ChipConfigItem passed as dialog data, loads that
 * chip's saved level, and shows the icon, the level and the current property value.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BridaRa.Dialog;

public class HomeChipUpgrade : DialogBase
{
    [Tooltip("等级")]
    public TextMeshProUGUI levelLabel;
    [Tooltip("图片")]
    public Image icon;
    

    public TextMeshProUGUI currentProperty;
    
    private void Start()
    {
        ChipConfigItem chipConfigItem = this.GetData<ChipConfigItem>();
        
        icon.sprite = chipConfigItem.chipSprite;
        ChipLocalityData chipLocalityData = ChipLocalityData.GetLocalityData(chipConfigItem.name);  //装备的本地化数据

        levelLabel.text = chipLocalityData.level + "级";

        icon.SetNativeSize();
        
        //计算属性
        int currentUpgradeAmount = chipLocalityData.level;
        int addBaseAmount = chipConfigItem.addBaseProperty;
        int upgradeAmount = chipConfigItem.upgradeProperty;

        // Same formula as HomeChipItem: the base value plus upgradeProperty for each level above
        // 1.
        int currentPropertyValue = addBaseAmount + upgradeAmount * (currentUpgradeAmount - 1);

        // Here the percent sign depends on a step of exactly 1, not on the shop name.
        string endString = upgradeAmount == 1 ? "%" : "";
        
        string label = chipConfigItem.addPropertyLabel;
        
        currentProperty.text = label + "+" + currentPropertyValue + endString;
    }
}
