/*
 * Runs the home shop panel: free coin and diamond rewards granted after an ad video, and the tank
 * and chip fragment offers with video-gated refreshes. Each click handler loads the day's record
 * from HomeShopEveryDayData and checks the remaining count. It then does its work inside the
 * callback passed to VideoManger.OpenVideo, saves the record and updates its label. RefreshUi runs
 * whenever the panel is enabled and rebuilds every offer item from the saved lists. Tank items
 * also take their sold marker from tankSoldItemList by position.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using BridaRa;
using TMPro;

public class HomeShopManage : PanelInstance
{

    [HideInInspector]
    public int moneyGetNumber = 1500;//广告获取的金币数量
    [HideInInspector]
    public int diamondGetNumber = 100;//广告获取的钻石数据
    /// <summary>
    /// The refresh limits are fixed numbers, unlike the ad reward limits, which come from the
    /// player's VIP config.
    /// </summary>
    [HideInInspector]
    public int tankRefreshSum = 3;//可以刷新的次数
    [HideInInspector]
    public int clipRefreshSum = 3;

    public TextMeshProUGUI addMoneyLabel;
    public TextMeshProUGUI moneyVipLabel;
    public TextMeshProUGUI residueMoneyLabel;
    public TextMeshProUGUI moneyVipNextLabel;
    public TextMeshProUGUI addDiamondLabel;
    public TextMeshProUGUI diamondVipLabel;
    public TextMeshProUGUI residueDiamondLabel;
    public TextMeshProUGUI diamondVipNextLabel;
    public TextMeshProUGUI tankDebrisRefreshLabel;
    public TextMeshProUGUI chipDebrisRefreshLabel;
    public GameObject moneyPrototype;
    public GameObject diamondPrototype;
    public GameObject tankDebrisRoot;//坦克碎片根节点
    public GameObject tankDebrisItem;//坦克碎片预制体
    public GameObject chipDebrisRoot;//芯片碎片根节点
    public GameObject chipDebrisItem;//芯片碎片预制体
    /// <summary>
    /// Rebuilding on every enable makes the panel pick up a daily reset or purchases made since it
    /// was last shown.
    /// </summary>
    void OnEnable()
    {
        RefreshUi();
    }
    /// <summary>
    /// 刷新Ui相关、添加子物体等
    /// </summary>
    void RefreshUi()
    {
        int vipLevel = GamePlayerData.GetVipLevel();
        VipConfig vipConfig = VipConfig.GetVipLevelData(vipLevel);
        //金币和钻石获取数额
        addMoneyLabel.text = moneyGetNumber.ToString();
        addDiamondLabel.text = diamondGetNumber.ToString();
        //VIP 级别
        moneyVipLabel.text = "V" + (vipLevel + 1);
        diamondVipLabel.text = "V" + (vipLevel + 1);

        // The next level's config supplies the counts shown as what the next VIP level would
        // allow.
        VipConfig nextVipConfig = VipConfig.GetVipLevelData(vipLevel + 1);
        //当天数据
        HomeShopEveryDayData homeShopEveryDayData = HomeShopEveryDayData.GetHomeShopEveryDayData();
        //坦克碎片购买
        for (int i = 0; i < tankDebrisRoot.transform.childCount; i++)
        {
            Destroy(tankDebrisRoot.transform.GetChild(i).gameObject);
        }
        List<string> tankDebrisList = homeShopEveryDayData.shopTankDebrisList;
        for (int i = 0; i < tankDebrisList.Count; i++)
        {
            GameObject tankDebrisInstance = Instantiate(tankDebrisItem.gameObject, Vector3.zero, transform.rotation, tankDebrisRoot.transform);
            TankConfigItem tankConfigItem = TankConfig.GetTankConfig(tankDebrisList[i]);
            // Each tank item gets the sold marker at the same index, so tankSoldItemList needs at
            // least as many entries as there are tank offers.
            tankDebrisInstance.GetComponent<HomeShopTankItem>().SetItemData(tankConfigItem,tankSoldItemList[i]);
        }
        //芯片碎片购买
        CommonFunction.RemoveAllChildNode(chipDebrisRoot.transform);
        List<string> chipDebrisList = homeShopEveryDayData.shopChipDebrisList;
        for (int i = 0; i < chipDebrisList.Count; i++)
        {
            GameObject chipDebrisInstance = Instantiate(chipDebrisItem.gameObject, Vector3.zero, transform.rotation, chipDebrisRoot.transform);
            ChipConfigItem chipConfigItem = ChipConfig.GetChipConfig(chipDebrisList[i]);
            chipDebrisInstance.GetComponent<HomeShopChipItem>().SetItemData(chipConfigItem);
        }
        //获取每日金币可免费获取次数
        int todayGetMoneyNumber = homeShopEveryDayData.shopAddMoneyGetNumber;
        int todayGetMoneySum = vipConfig.shopVideoAddMoneyNumber;
        // For example, a VIP config allowing 5 ad coin rewards with 2 used today shows 剩余次数:3/5.
        int residueMoneyTimes = todayGetMoneySum - todayGetMoneyNumber;
        residueMoneyLabel.text = "剩余次数:" + residueMoneyTimes + "/" + todayGetMoneySum;
        moneyVipNextLabel.text = nextVipConfig.shopVideoAddMoneyNumber + "次";
        //获取每日钻石可免费获取次数
        int todayGetDiamondNumber = homeShopEveryDayData.shopAddDiamondGetNumber;
        int todayGetDiamondSum = vipConfig.shopVideoAddDiamondNumber;
        int residueDiamondTimes = todayGetDiamondSum - todayGetDiamondNumber;
        residueDiamondLabel.text = "剩余次数:" + residueDiamondTimes + "/" + todayGetDiamondSum;
        diamondVipNextLabel.text = nextVipConfig.shopVideoAddDiamondNumber + "次";
        //坦克碎片购买可刷新次数
        int todayRefreshTankDebrisNumber = homeShopEveryDayData.shopTankRefresh;
        // With a limit of 3 and one refresh used, the label reads 立即刷新:(2/3).
        int todayGetTankDebrisRefreshSum = tankRefreshSum - todayRefreshTankDebrisNumber;
        tankDebrisRefreshLabel.text = "立即刷新:(" + todayGetTankDebrisRefreshSum + "/" + tankRefreshSum + ")";

        //芯片碎片购买可刷新次数
        int todayRefreshChipDebrisNumber = homeShopEveryDayData.shopClipRefresh;
        int todayGetChipDebrisRefreshSum = clipRefreshSum - todayRefreshChipDebrisNumber;
        chipDebrisRefreshLabel.text = "立即刷新:(" + todayGetChipDebrisRefreshSum + "/" + clipRefreshSum + ")";
    }

    public void OnShopAddMoneyClick()
    {

        HomeShopEveryDayData homeShopEveryDayData = HomeShopEveryDayData.GetHomeShopEveryDayData();

        VipConfig vipConfig = VipConfig.GetVipLevelData(GamePlayerData.GetVipLevel());
        int todayGetMoneyNumber = homeShopEveryDayData.shopAddMoneyGetNumber;
        int todayGetMoneySum = vipConfig.shopVideoAddMoneyNumber;
        // The count is checked before the video, but the reward, the count increase and the save
        // happen only in the callback, so an ad that never calls back grants nothing.
        if (todayGetMoneySum - todayGetMoneyNumber > 0)
        {
            VideoManger.OpenVideo(() =>
            {
                GamePlayerData.AddMoney(moneyGetNumber);
                todayGetMoneyNumber += 1;
                // The save writes back the whole record loaded at click time, including the offer
                // lists and bought flags.
                homeShopEveryDayData.shopAddMoneyGetNumber = todayGetMoneyNumber;
                SetShopEverydayData(homeShopEveryDayData);
                // Only the remaining-count label is updated here rather than calling RefreshUi, so
                // the offer items are left as they are.
                residueMoneyLabel.text = "剩余次数:" + (todayGetMoneySum - todayGetMoneyNumber) + "/" + todayGetMoneySum;
                EventManager.Broadcast(GameUIEvent.CoinFlyEffect, moneyPrototype.transform.position, moneyPrototype);
            });
        }
        else
        {
            Toast.Show("次数不足", 2f, 0.2f);
        }


    }
    public void OnShopAddDiamondClick()
    {

        HomeShopEveryDayData homeShopEveryDayData = HomeShopEveryDayData.GetHomeShopEveryDayData();
        VipConfig vipConfig = VipConfig.GetVipLevelData(GamePlayerData.GetVipLevel());
        int todayGetDiamondNumber = homeShopEveryDayData.shopAddDiamondGetNumber;
        int todayGetDiamondSum = vipConfig.shopVideoAddDiamondNumber;
        // Same rule as coins, using the VIP diamond limit and the diamond counter.
        if (todayGetDiamondSum - todayGetDiamondNumber > 0)
        {
            VideoManger.OpenVideo(() =>
            {
                GamePlayerData.AddDiamond(diamondGetNumber);
                todayGetDiamondNumber += 1;
                homeShopEveryDayData.shopAddDiamondGetNumber = todayGetDiamondNumber;
                SetShopEverydayData(homeShopEveryDayData);
                residueDiamondLabel.text = "剩余次数:" + (todayGetDiamondSum - todayGetDiamondNumber) + "/" + todayGetDiamondSum;
                EventManager.Broadcast(GameUIEvent.DiamondFlyEffect, diamondPrototype.transform.position, diamondPrototype);
            });
        }
        else
        {
            Toast.Show("次数不足", 2f, 0.2f);
        }

    }

    /// <summary>
    /// Wrapper over HomeShopEveryDayData.SetHomeShopEveryDayData used by all four click handlers.
    /// </summary>
    public void SetShopEverydayData(HomeShopEveryDayData shopEveryDayData)
    {
        HomeShopEveryDayData.SetHomeShopEveryDayData(shopEveryDayData);

    }

    /// <summary>
    /// Shared sold markers handed to tank items by index; each item points the marker's
    /// SyncPosition at itself.
    /// </summary>
    public List<GameObject> tankSoldItemList = new List<GameObject>();
    public void OnTankDebrisRefreshClick()
    {
        HomeShopEveryDayData homeShopEveryDayData = HomeShopEveryDayData.GetHomeShopEveryDayData();
        int todayRefreshNumber = homeShopEveryDayData.shopTankRefresh;

        // The tank refresh count returns to 0 on each daily reset, giving up to tankRefreshSum
        // refreshes per day.
        if (tankRefreshSum - todayRefreshNumber > 0)
        {
            VideoManger.OpenVideo(() =>
            {

                todayRefreshNumber += 1;
                homeShopEveryDayData.shopTankRefresh = todayRefreshNumber;

                tankDebrisRefreshLabel.text = "立即刷新:(" + (tankRefreshSum - todayRefreshNumber) + "/" + tankRefreshSum + ")";
                //重置缓存内的坦克被购买数据


                homeShopEveryDayData.shopTankDebrisList = TankConfig.GetRandomTankName(4);
                // Replacing the bought flags with four false entries keeps them in step with the
                // four new names, since buying looks up a name's index in one list and reads the
                // other.
                homeShopEveryDayData.shopTankDebrisBuyList = new List<bool>() { false, false, false, false };
                SetShopEverydayData(homeShopEveryDayData);

                // The old items are destroyed and new ones built the same way as in RefreshUi, so
                // the refreshed offers show at once.
                for (int i = 0; i < tankDebrisRoot.transform.childCount; i++)
                {
                    Destroy(tankDebrisRoot.transform.GetChild(i).gameObject);
                }

                List<string> tankDebrisList = homeShopEveryDayData.shopTankDebrisList;

                for (int i = 0; i < tankDebrisList.Count; i++)
                {
                    GameObject tankDebrisInstance = Instantiate(tankDebrisItem.gameObject, Vector3.zero, transform.rotation, tankDebrisRoot.transform);
                    TankConfigItem tankConfigItem = TankConfig.GetTankConfig(tankDebrisList[i]);
                    tankDebrisInstance.GetComponent<HomeShopTankItem>().SetItemData(tankConfigItem, tankSoldItemList[i]);
                }
            });
        }
        else
        {
            Toast.Show("次数不足", 2f, 0.2f);
        }
    }
    public void OnChipDebrisRefreshClick()
    {
        HomeShopEveryDayData homeShopEveryDayData = HomeShopEveryDayData.GetHomeShopEveryDayData();
        int todayRefreshNumber = homeShopEveryDayData.shopClipRefresh;
        if (clipRefreshSum - todayRefreshNumber > 0)
        {
            VideoManger.OpenVideo(() =>
            {

                todayRefreshNumber += 1;
                homeShopEveryDayData.shopClipRefresh = todayRefreshNumber;

                //重置缓存内的芯片被购买数据
                homeShopEveryDayData.shopChipDebrisList = ChipConfig.GetRandomChipName(4);
                // Same pairing as the tank refresh: four new chip names with four cleared flags,
                // saved before the items are rebuilt.
                homeShopEveryDayData.shopChipDebrisBuyList = new List<bool>() { false, false, false, false };
                SetShopEverydayData(homeShopEveryDayData);

                //刷新
                chipDebrisRefreshLabel.text = "立即刷新:(" + (clipRefreshSum - todayRefreshNumber) + "/" + clipRefreshSum + ")";
                // Chip items read their sold state from the saved record in SetItemData, which is
                // why the save above comes first.
                CommonFunction.RemoveAllChildNode(chipDebrisRoot.transform);
                List<string> chipDebrisList = homeShopEveryDayData.shopChipDebrisList;
                for (int i = 0; i < chipDebrisList.Count; i++)
                {
                    GameObject chipDebrisInstance = Instantiate(chipDebrisItem.gameObject, Vector3.zero, transform.rotation, chipDebrisRoot.transform);
                    ChipConfigItem chipConfigItem = ChipConfig.GetChipConfig(chipDebrisList[i]);
                    chipDebrisInstance.GetComponent<HomeShopChipItem>().SetItemData(chipConfigItem);
                }
            });
        }
        else
        {
            Toast.Show("次数不足", 2f, 0.2f);
        }
    }
}
