/*
 * Draw button for a card bag paid with coins. RefreshUi fills the bar as a share of the price,
 * shows the red dot when the player can pay, and reruns on each CoinChange event while enabled. A
 * paid draw records the achievement, hides the home tank, spends the coins, draws NORMAL_FRAGMENT
 * awards and opens the bag dialog. That dialog's callback opens the award view, whose own callback
 * shows the tank again.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BridaRa;
using BridaRa.Dialog;

public class DrawCard : MonoBehaviour
{
    [HideInInspector]
    public int lotteryMoney = 2000;    //抽卡需要的钱
    public TextMeshProUGUI lotteryMoneyLabel;
    
    public Scrollbar pro;
    public GameObject redDot;

    public GameObject openCardBagViewPrefab;
    
    
    public GameObject openAwardViewPrefab;
    
    public GameObject homeShowTankRoot;
    
    private void OnEnable()
    {
        RefreshUi();
        EventManager.AddListener(GameUIEvent.CoinChange, RefreshUi);
    }
    
    private void OnDisable()
    {
        EventManager.RemoveListener(GameUIEvent.CoinChange, RefreshUi);
    }
    
    //刷新UI
    public void RefreshUi()
    {
        int money = GamePlayerData.GetMoney();

        lotteryMoneyLabel.text = lotteryMoney.ToString();
        
        // For example, 1500 coins against a price of 2000 gives 0.75.
        pro.size = (float) money / lotteryMoney;
        
        redDot.SetActive(money >= lotteryMoney);
    }

    //开始抽卡
    public void OnBeginLotteryClick()
    {
        if (GamePlayerData.GetMoney() >= lotteryMoney)
        {
            //抽卡成就
            AchievementData achievementLocalityData = AchievementData.GetAchievementLocalityData();
            achievementLocalityData.achievementCard.proceedCount++;
            AchievementData.SetAchievementLocalityData(achievementLocalityData);
            
            
            homeShowTankRoot.SetActive(false);
            
            //花钱
            GamePlayerData.AddMoney(-lotteryMoney);
            
            ChestAwardsConfig chestAwardsConfig = HomeViewChestList. GetChestItemConfig(ChestType.NORMAL_FRAGMENT);

            // The awards are drawn before the bag dialog opens, and the same list goes to the
            // award view.
            List<AwardViewItemData> awardViewItemDataList = chestAwardsConfig.GetAwardsResult();

            DialogManager.OpenDialogWithData<ChestAwardsConfig>(openCardBagViewPrefab, chestAwardsConfig,
                delegate(DialogBase dialogBase)
            {
                OpenAwardView(awardViewItemDataList);
            }, new DialogManager.Option() {showPopupAnim = false, hideBlackMask = false});
        }
        else
        {
            Toast.Show("金币不足");

        }
    }
    
    //打开获取奖励界面
    public void OpenAwardView(List<AwardViewItemData> awardViewItemDataList)
    {
        DialogManager.OpenDialogWithData<List<AwardViewItemData>>(
            openAwardViewPrefab, awardViewItemDataList, delegate(DialogBase dialogBase)
            {
                homeShowTankRoot.SetActive(true);
            }, new DialogManager.Option() { showPopupAnim = true , hideBlackMask = false});
    }
}
