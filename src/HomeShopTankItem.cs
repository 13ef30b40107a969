/*
 * Shows one tank fragment offer in the daily shop with a tank preview, and sells it for diamonds.
 * SetItemData takes a sold marker object supplied by HomeShopManage, sets it from the day's bought
 * flag, attaches it to this item through SyncPosition, then builds the preview. OnBuyClick checks
 * diamonds and the sold flag, then marks the offer bought and saves. Only after that does it take
 * the price and add one fragment to that tank's saved data.
 */
using UnityEngine;
using TMPro;
using BridaRa;
using DG.Tweening;
public class HomeShopTankItem : MonoBehaviour
{
    [HideInInspector]
    public string tankName;
    public TextMeshProUGUI tankShopNameLabel;
    [HideInInspector]
    public int price;
    public TextMeshProUGUI priceLabel;
    public GameObject debrisPrototype;
    [HideInInspector]
    public string tankKey;
    public GameObject soldGameObject;
    public GameObject tankShowRoot;
    public void SetItemData(TankConfigItem itemData,GameObject soldGame)
    {
        soldGameObject = soldGame;
        // The marker is hidden first, then shown again only if this tank's bought flag is set.
        soldGameObject.SetActive(false);
        tankKey = itemData.tankKey;
        tankName = itemData.name;
        tankShopNameLabel.text = itemData.shopName;
        price = itemData.debrisValue;
        priceLabel.text = price.ToString();
        //查看是否已经购买
        HomeShopEveryDayData homeShopEveryDayData = HomeShopEveryDayData.GetHomeShopEveryDayData();
        // The name's position in the tank list selects its flag in the parallel bought list.
        int index = homeShopEveryDayData.shopTankDebrisList.IndexOf(tankName);
        soldGameObject.SetActive(homeShopEveryDayData.shopTankDebrisBuyList[index]);
        //售完使其跟随在对应物品位置
        soldGameObject.GetComponent<SyncPosition>().target = gameObject;
        //实例坦克预览 
        MakePreview();

    }
    private void MakePreview()
    {

        // Clearing the root first keeps one preview per item when SetItemData runs again.
        CommonFunction.RemoveAllChildNode(tankShowRoot.transform);
        TankManage.SpawnSkinPreview(tankShowRoot, tankName, 1f);

    }
    public void OnBuyClick()
    {
        if (GamePlayerData.GetDiamond() >= price)
        {

            HomeShopEveryDayData homeShopEveryDayData = HomeShopEveryDayData.GetHomeShopEveryDayData();
            int index = homeShopEveryDayData.shopTankDebrisList.IndexOf(tankName);
            // An offer sold today takes nothing and gives nothing again.
            if (homeShopEveryDayData.shopTankDebrisBuyList[index])
            {
                return;
            }
            EventManager.Broadcast(GameUIEvent.TankDebrisFlyEffect, debrisPrototype.transform.position, debrisPrototype);
            //已经购买
            homeShopEveryDayData.shopTankDebrisBuyList[index] = true;
            HomeShopEveryDayData.SetHomeShopEveryDayData(homeShopEveryDayData);


            GamePlayerData.AddDiamond(-price);
            Toast.Show("购买成功", 2f, 0.2f);
            //更改对应的碎片数量
            TankLocalityData tankLocalityData = TankLocalityData.GetLocalityData(tankKey);
            tankLocalityData.debrisAmount += 1;
            TankLocalityData.SetLocalityData(tankKey, tankLocalityData);
            //显示售完
            soldGameObject.SetActive(true);
        }
        else
        {
            Toast.Show("钻石不足", 2f, 0.2f);
        }
    }
}
