/*
 * Shows one chip fragment offer in the daily shop and sells it for diamonds. SetItemData fills the
 * labels from a ChipConfigItem and reads the day's record to show the sold marker. OnBuyClick
 * checks diamonds, then the sold flag; it marks the offer sold and saves, then takes the price and
 * adds one fragment to that chip's saved data. Both methods find the offer by looking up chipName
 * in the day's chip list and using the same index in the parallel bought list, so SetItemData has
 * to run before a purchase.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using BridaRa;
public class HomeShopChipItem : MonoBehaviour
{
    [HideInInspector]
    public string chipName;
    public TextMeshProUGUI chipShopNameLabel;
    [HideInInspector]
    public int price;
    public TextMeshProUGUI priceLabel;
    public GameObject debrisPrototype;
    [HideInInspector]
    public string chipKey;
    public Image icon;
    public GameObject soldGameObject;
    public void SetItemData(ChipConfigItem itemData)
    {
        icon.sprite = itemData.chipSprite;
        chipKey = itemData.chipKey;
        chipName = itemData.name;
        chipShopNameLabel.text = itemData.shopName;
        price = itemData.debrisValue;
        priceLabel.text = price.ToString();
        //计算是否已经购买
        HomeShopEveryDayData homeShopEveryDayData = HomeShopEveryDayData.GetHomeShopEveryDayData();
        // The index links the name list to the bought-flag list, and every shown write fills both
        // lists together with four entries each.
        int index = homeShopEveryDayData.shopChipDebrisList.IndexOf(chipName);
        soldGameObject.SetActive(homeShopEveryDayData.shopChipDebrisBuyList[index]);

    }
    public void OnBuyClick()
    {
        if (GamePlayerData.GetDiamond() >= price)
        {
            //计算是否已经购买,同时保存数据
            HomeShopEveryDayData homeShopEveryDayData = HomeShopEveryDayData.GetHomeShopEveryDayData();
            int index = homeShopEveryDayData.shopChipDebrisList.IndexOf(chipName);
            soldGameObject.SetActive(homeShopEveryDayData.shopChipDebrisBuyList[index]);
            // An offer sold today takes nothing and gives nothing again.
            if (homeShopEveryDayData.shopChipDebrisBuyList[index])
            {
                return;
            }
            EventManager.Broadcast(GameUIEvent.ChipDebrisFlyEffect, debrisPrototype.transform.position, debrisPrototype);
            //已经购买
            homeShopEveryDayData.shopChipDebrisBuyList[index] = true;
            HomeShopEveryDayData.SetHomeShopEveryDayData(homeShopEveryDayData);

            GamePlayerData.AddDiamond(-price);
            Toast.Show("购买成功", 2f, 0.2f);
            //更改对应的碎片数量
            ChipLocalityData chipLocalityData = ChipLocalityData.GetLocalityData(chipKey);
            chipLocalityData.debrisAmount += 1;
            ChipLocalityData.SetLocalityData(chipKey, chipLocalityData);
            //显示售完
            soldGameObject.SetActive(true);
        }
        else
        {
            Toast.Show("钻石不足", 2f, 0.2f);
        }
    }
}
