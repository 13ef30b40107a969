/*
 * Seven-day sign-in dialog: on enable it fills each SignItem from SignConfig and marks today's and
 * already-received tiles from SignLocalityData. Claiming today's award either plays a video for a
 * triple reward or grants it directly. _GetReward advances the saved progress, pays money or
 * diamonds or opens the high-tier chest flow for day 7, then closes the dialog. The chest flow
 * broadcasts Day7GetAward and opens the box dialog. When that dialog closes it opens the award
 * list dialog, whose closing broadcasts CloseDay7GetAward.
 */
using BridaRa;
using BridaRa.Dialog;
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;

public class SignView : DialogBase
{
    public bool openThreeGet = true;

    public SignItem[] signItems;
    public TextMeshProUGUI getLabel;
    public GameObject videoGameObject;
    public GameObject selectGameObject;

    public GameObject openBoxViewPrefab;
    public GameObject openAwardViewPrefab;

    private void Start()
    {
        RefreshThreeGetData();
    }

    private void RefreshThreeGetData()
    {
        videoGameObject.SetActive(openThreeGet);
        getLabel.text = openThreeGet ? "三倍领取" : "领取";
        selectGameObject.SetActive(openThreeGet);
    }

    private void OnEnable()
    {
        RefreshItem();
    }

    private void RefreshItem()
    {
        var signLocalityData = SignLocalityData.GetSignLocalityData();
        // signDays counts completed sign-ins, so modulo 7 gives the position in the current week,
        // and if today is not yet signed the next day is today. E.g. 9 signed days, not signed
        // today: 9 % 7 = 2, +1 = 3, so tile index 2 (day 3) gets the today frame.
        var signDays = signLocalityData.signDays % 7;
        if (!signLocalityData.todaySigned)
        {
            signDays += 1;
        }

        for (int i = 0; i < signItems.Length; i++)
        {
            var dayConfig = SignConfig.GetDayData(i);
            signItems[i].SetData(dayConfig);
            signItems[i].SetTodayFrameShow(i == signDays - 1);
        }
        UpdateItemsSigned();
    }

    public void OnSignGetAward()
    {
        if (TodaySigned())
        {
            Toast.Show("今日已签到，请明日再来");
            return;
        }
        if (openThreeGet)
        {
            OnReceiveAward();
        }
        else
        {
            OnReceiveAward();
        }
    }

    public void OnReceiveAward()
    {
        if (openThreeGet)
        {
            VideoManger.OpenVideo(_GetReward);
        }
        else
        {
            _GetReward();
        }
    }

    private void _GetReward()
    {
        var signLocalityData = SignLocalityData.GetSignLocalityData();
        // Read before SetTodaySigned increments the count, so this is the zero-based index of the
        // day being claimed.
        var signDays = signLocalityData.signDays % 7;
        SetTodaySigned();
        UpdateItemsSigned();

        var dayConfig = SignConfig.GetDayData(signDays);
        SignAwardType type = dayConfig.awardType;
        var awardCount = dayConfig.awardAmout;
        // With triple mode on, money and diamond awards are multiplied by 3; e.g. day 1 pays 3000
        // instead of 1000.
        var magnification = openThreeGet ? 3 : 1;
        switch (type)
        {
            case SignAwardType.Money:
                GamePlayerData.AddMoney(awardCount * magnification);
                Toast.Show("金币+" + (awardCount * magnification).ToString());
                signItems[signDays].GetAward();
                break;
            case SignAwardType.Diamond:
                GamePlayerData.AddDiamond(awardCount * magnification);
                Toast.Show("钻石+" + (awardCount * magnification).ToString());
                signItems[signDays].GetAward();
                break;
            case SignAwardType.Box:
                OpenGetChestView();
                Toast.Show("打开宝箱");
                break;
        }
        CloseView();
    }

    public void OpenGetChestView()
    {
        EventManager.Broadcast(GameUIEvent.Day7GetAward);
        var chestItemConfig = HomeViewChestList.GetChestItemConfig(ChestType.HIGHER);
        // The chest rewards are rolled here, before the box dialog opens, and shown later in the
        // award view.
        var awardItemDataList = chestItemConfig.GetAwardsResult();

        DialogManager.OpenDialogWithData(openBoxViewPrefab, chestItemConfig, delegate (DialogBase dialogBase)
            {
                OpenAwardView(awardItemDataList);
            },
            new DialogManager.Option
            {
                showPopupAnim = false,
                hideBlackMask = false
            });
    }

    public void OpenAwardView(List<AwardViewItemData> awardViewItemDataList)
    {
        DialogManager.OpenDialogWithData(openAwardViewPrefab, awardViewItemDataList,
            _ => { EventManager.Broadcast(GameUIEvent.CloseDay7GetAward); },
            new DialogManager.Option
            {
                showPopupAnim = true,
                hideBlackMask = false
            }
        );
    }

    public void OnThreeGetChangeClick()
    {
        openThreeGet = !openThreeGet;
        RefreshThreeGetData();
    }

    private void UpdateItemsSigned()
    {
        // Tiles whose index is below the count for the current week show as received; after 7
        // sign-ins the count wraps to 0 and all tiles clear.
        var signDays = SignLocalityData.GetSignLocalityData().signDays % 7;
        for (int i = 0; i < signItems.Length; i++)
        {
            signItems[i].SetSigned(signDays > i);
        }
    }

    private bool TodaySigned()
    {
        return SignLocalityData.GetSignLocalityData().todaySigned;
    }

    private void SetTodaySigned()
    {
        var signLocalityData = SignLocalityData.GetSignLocalityData();
        signLocalityData.signDays++;
        signLocalityData.todaySigned = true;
        signLocalityData.time = TimeManager.DateTimeToStamp(DateTime.Now);
        SignLocalityData.SetSignLocalityData(signLocalityData);
    }
}
