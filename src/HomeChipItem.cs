/*
 * One chip card: it shows fragment progress, level, and the current and next property value, and
 * it unlocks or upgrades the chip for a fixed fragment cost. SetChipItemData reads the saved
 * ChipLocalityData and fills the card. UnlockClick spends fragments, updates the saved chip and
 * the unlock list, redraws through SetChipItemData, and opens the upgrade dialog with the same
 * config.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BridaRa;
using BridaRa.Dialog;

public class HomeChipItem : MonoBehaviour
{
    /// <summary>
    /// Fragments spent on each unlock or upgrade; also the denominator of the progress bar.
    /// </summary>
    private int _upgradeExpend = 5;

    [Tooltip("进度条")]
    public Scrollbar pro;
    [Tooltip("进度文字")]
    public TextMeshProUGUI proLabel;
    [Tooltip("名字")]
    public TextMeshProUGUI labelName;
    [Tooltip("等级")]
    public TextMeshProUGUI levelLabel;
    [Tooltip("图片")]
    public Image icon;
    [HideInInspector]
    public string selfChipName;
    [Tooltip("升级还是解锁文字")]
    public TextMeshProUGUI upgradeLabel;
    public Button unlockButton;
    
    private ChipConfigItem _chipConfigItem;  //装备的配置文件
    private ChipLocalityData _chipLocalityData;  //装备的本地化数据

    public GameObject homeChipUpgradePrefab;

    public TextMeshProUGUI currentProperty;
    public TextMeshProUGUI nextProperty;
    

    //设置芯片数据 如果未解锁，进度为0
    public void SetChipItemData(ChipConfigItem chipConfigItem)
    {
        _chipConfigItem = chipConfigItem;
        icon.sprite = chipConfigItem.chipSprite;
        selfChipName = chipConfigItem.name;

        _chipLocalityData = ChipLocalityData.GetLocalityData(selfChipName);

        int debrisAmount = _chipLocalityData.debrisAmount; //当下持有的碎片数量


        //进度条
        pro.size = debrisAmount / (float)_upgradeExpend;
        
        proLabel.text = debrisAmount + "/" + _upgradeExpend;

        string shopName = chipConfigItem.shopName;
        //芯片名字
        labelName.text = shopName;
        
        //等级
        levelLabel.text = "LV." + _chipLocalityData.level;

        if (_chipLocalityData.isUnlock) //已解锁
        {
            upgradeLabel.text = "升级";
        }
        else
        {
            upgradeLabel.text = "解锁";
        }
        

        //碎片是否足够
        unlockButton.interactable = debrisAmount >= _upgradeExpend;
        
        //设置属性值
        int currentUpgradeAmount = _chipLocalityData.level;
        int addBaseAmount = chipConfigItem.addBaseProperty;
        int upgradeAmount = chipConfigItem.upgradeProperty;

        // Level 1 shows the base value, and each further level adds upgradeProperty. With base 10,
        // step 2 and level 3, the card shows 14 now and 16 next.
        int currentPropertyValue = addBaseAmount + upgradeAmount * (currentUpgradeAmount - 1);
        int nextPropertyValue = addBaseAmount + upgradeAmount * (currentUpgradeAmount);

        string label = chipConfigItem.addPropertyLabel;
        // Only these two shop names get a percent sign.
        string endString = shopName == "强烈" || shopName == "冷酷" ? "%" : "";
        
        
        currentProperty.text = label + "+" + currentPropertyValue. ToString()+ endString;
        nextProperty.text = label + "+" + nextPropertyValue + endString;
    }
    
    //点击升级解锁
    public void UnlockClick()
    {
        // Both branches spend 5 fragments. An upgrade adds one level; an unlock sets level 1 and
        // adds the name to the unlock list only if it is absent, so repeated unlocks don't
        // duplicate it.
        if (_chipLocalityData.debrisAmount >= _upgradeExpend) //碎片够数
        {
            if (_chipLocalityData.isUnlock)  //已经解锁了，那就是升级了
            {
                _chipLocalityData.level++;
                _chipLocalityData.debrisAmount -= _upgradeExpend;
            }
            
            else
            {
                _chipLocalityData.level = 1;
                _chipLocalityData.debrisAmount -= _upgradeExpend;
                _chipLocalityData.isUnlock = true; //解锁
                

                ChipUnlockData chipUnlockData = ChipUnlockData.GetChipUnlockData();
                
                if (!CommonFunction.ListContainString(chipUnlockData.chipUnlockList, _chipConfigItem.name))
                {
                    chipUnlockData.chipUnlockList.Add(_chipConfigItem.name);
                    ChipUnlockData.SetChipUnlockData(chipUnlockData);
                }
            }
            // The chip is saved under the config's chipKey before the card is redrawn.
            ChipLocalityData.SetLocalityData(_chipConfigItem.chipKey, _chipLocalityData);
            SetChipItemData(_chipConfigItem);
            
            // The callback is empty, so nothing runs after this dialog.
            DialogManager.OpenDialogWithData(homeChipUpgradePrefab, _chipConfigItem, delegate(DialogBase dialogBase)
            {
                
            },new DialogManager.Option(){showPopupAnim = true, hideBlackMask = false});

        }
    }
    

}
