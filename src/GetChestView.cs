/*
 * Shows a chest won by the player, built from its ChestAwardsConfig, and lets the player sell it
 * for coins, keep it in the chest list, or open it at once. Start fills in the price, the coin
 * range, the fragment count and the title. It also shows either the keep button or the video
 * button, depending on whether the chest list is full. If the config has a 3D model, the model
 * replaces the 2D image and the home tank display is hidden; selling or keeping broadcasts
 * OpenHomeTankShow to bring it back. Opening chains two dialogs: the chest animation, then the
 * award list.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaRa.Dialog;
using TMPro;
using System.Collections.Generic;

public class GetChestView : DialogBase
{
    [HideInInspector]
    public ChestAwardsConfig chestAwardsConfig = new ChestAwardsConfig();
    [HideInInspector]
    public List<ChestListLocalItem> listChestListLocalItem = new List<ChestListLocalItem>();
    private int _sellPrice;
    public TextMeshProUGUI sellPriceLabel;
    public TextMeshProUGUI boxLabel;
    public TextMeshProUGUI moneyAmountLabel;
    public TextMeshProUGUI debrisAmountLabel;

    public GameObject videoButtonRoot;
    public GameObject getButtonRoot;
    public GameObject moneyPrototype;
    public Image boxImage;
    public GameObject openChestPrefab;
    public GameObject openAwardViewPrefab;
    public GameObject boxModelRoot;
    private GameObject _boxModel;
    void Start()
    {
        chestAwardsConfig = GetData<ChestAwardsConfig>();
        _sellPrice = chestAwardsConfig.sellPrice;
        sellPriceLabel.text = _sellPrice.ToString();

        boxImage.sprite = chestAwardsConfig.boxSprite;
        boxImage.SetNativeSize();

        listChestListLocalItem = HomeViewChestListLocality.GetHomeViewChestListLocality();
        // The list counts as full only when it has at least four entries and every one holds a
        // box. For example, four entries with one empty still offer the plain get button.
        bool chestListFull = true;
        if (listChestListLocalItem.Count < 4)
        {
            chestListFull = false;
        } else
        {
            for (int i = 0; i < listChestListLocalItem.Count; i++)
            {
                if (!listChestListLocalItem[i].existBox)
                {
                    chestListFull = false;
                    break;
                }
            }
        }

        videoButtonRoot.SetActive(chestListFull);
        getButtonRoot.SetActive(!chestListFull);
        int fragmentCount = 0;
        ChestType chestType = chestAwardsConfig.type;
        List<ChestAwardSettingItem> awardSettingItems = chestAwardsConfig.awardSettingItems;
        for (int i = 0; i < awardSettingItems.Count; i++)
        {
            AwardType awardType = awardSettingItems[i].awardType;

            if (awardType == AwardType.COIN)
            {
                int max = awardSettingItems[i].max;
                int min = awardSettingItems[i].min;
                // Each COIN entry overwrites this label, so when there are several the range of
                // the last one is shown.
                moneyAmountLabel.text = min.ToString() + "~" + max.ToString();
            }
            else if (awardType == AwardType.FRAGMENT)
            {
                // Counts fragment entries, not their amounts.
                fragmentCount += 1;
            }
        }

        debrisAmountLabel.text = "X" + fragmentCount;

        // A type other than these three leaves the title text as it is in the prefab.
        switch (chestType)
        {
            case ChestType.NORMAL:
                boxLabel.text = "白银宝箱";
                break;
            case ChestType.HIGHER:
                boxLabel.text = "黄金宝箱";
                break;
            case ChestType.ULTIMATE:
                boxLabel.text = "终极宝箱";
                break;
        }

        // 加载宝箱模型
        CommonFunction.RemoveAllChildNode(boxModelRoot.transform);
        GameObject boxModel = chestAwardsConfig.boxModel;

        if (boxModel)
        {
            PopupManage.PopupShowModel(dialogManager.GetCanvas());
            BridaRa.EventManager.Broadcast(GameUIEvent.CloseHomeTankShow);
            boxImage.gameObject.SetActive(false);
            // The model is placed at the root's origin with zero local rotation, so it lines up
            // with boxModelRoot whatever the dialog's own transform is.
            GameObject newBox = Instantiate(boxModel, Vector3.zero, this.transform.rotation, boxModelRoot.transform);
            newBox.transform.localPosition = Vector3.zero;
            newBox.transform.localEulerAngles = Vector3.zero;
            _boxModel = boxModel;
        }
    }

    public void OnSellClick()
    {
        BridaRa.EventManager.Broadcast(GameUIEvent.OpenHomeTankShow);
        GamePlayerData.AddMoney(_sellPrice);
        BridaRa.EventManager.Broadcast(GameUIEvent.CoinFlyEffect, moneyPrototype.transform.position, moneyPrototype);
        CloseView();
    }

    public void OnGetClick()
    {
        BridaRa.EventManager.Broadcast(GameUIEvent.OpenHomeTankShow);
        // The image is shown again because it is the source object of the OneBoxFly effect, and it
        // may have been hidden in favour of the model.
        boxImage.gameObject.SetActive(true);
        BridaRa.EventManager.Broadcast(GameUIEvent.OneBoxFly, boxImage.transform.position, boxImage.gameObject, chestAwardsConfig.type);
        CloseView();
    }

    public void OnVideoOpenClick()
    {
        OpenBox();
    }

    public void OpenBox()
    {
        CloseView();
        ChestType chestType = chestAwardsConfig.type;
        // Awards are rolled here, before the chest dialog opens, and handed to its callback so
        // that the award view shows this exact result.
        List<AwardViewItemData> awardViewItemDataList = HomeViewChestList.GetChestItemConfig(chestType).GetAwardsResult();

        DialogManager.OpenDialogWithData(openChestPrefab, chestAwardsConfig, delegate (DialogBase dialogBase)
        {
            OpenAwardView(awardViewItemDataList);
        }, new DialogManager.Option
        {
            showPopupAnim = false,
            hideBlackMask = false
        });
    }

    public void OpenAwardView(List<AwardViewItemData> awardViewItemDataList)
    {
        DialogManager.OpenDialogWithData(openAwardViewPrefab, awardViewItemDataList, delegate (DialogBase dialogBase)
        {
            
        }, new DialogManager.Option
        {
            showPopupAnim = true,
            hideBlackMask = false
        });
    }
}
