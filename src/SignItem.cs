/*
 * One day's tile in the sign-in dialog. SetData fills the day label, award icon and amount from a
 * SignConfig, and SetSigned and SetTodayFrameShow toggle the received and today overlays. GetAward
 * broadcasts a fly effect from the icon's position.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SignItem : MonoBehaviour
{
    /// <summary>
    /// Set from the config in SetData, not in the inspector; GetAward uses it to look the config up
    /// again.
    /// </summary>
    [HideInInspector]
    public int day;
    public TextMeshProUGUI dayLabel;
    public Image awardImage;
    public Sprite moneySprite;
    public Sprite diamondSprite;
    public Sprite boxSprite;
    public TextMeshProUGUI awardAmountLabel;

    public GameObject todayFrame;
    public GameObject alreadyReceived;

    public void SetData(SignConfig daySignConfig)
    {
        day = daySignConfig.day;
        var dayStr = "一";
        // Picks the Chinese numeral for days 1 to 7 to build the day label; any other value keeps
        // the default for day 1.
        switch (day)
        {
            case 1: dayStr = "一"; break;
            case 2: dayStr = "二"; break;
            case 3: dayStr = "三"; break;
            case 4: dayStr = "四"; break;
            case 5: dayStr = "五"; break;
            case 6: dayStr = "六"; break;
            case 7: dayStr = "七"; break;
        }
        dayLabel.text = "第" + dayStr + "天";

        switch (daySignConfig.awardType)
        {
            case SignAwardType.Money:
                awardImage.sprite = moneySprite;
                break;
            case SignAwardType.Diamond:
                awardImage.sprite = diamondSprite;
                break;
            case SignAwardType.Box:
                awardImage.sprite = boxSprite;
                break;
        }
        // Resizes the image to the sprite just assigned.
        awardImage.SetNativeSize();
        // Day 7 shows a fixed text instead of its amount of 1.
        if (day == 7)
        {
            awardAmountLabel.text = "高级宝箱";
        }
        else
        {
            awardAmountLabel.text = daySignConfig.awardAmout.ToString();
        }
    }

    public void SetSigned(bool isSign)
    {
        alreadyReceived.SetActive(isSign);
    }

    public void SetTodayFrameShow(bool isShow)
    {
        todayFrame.SetActive(isShow);
    }

    public void GetAward()
    {
        // day is 1-based while GetDayData takes a zero-based index, hence the -1. Box awards
        // broadcast no effect here.
        var type = SignConfig.GetDayData(day - 1).awardType;
        var awardGameObject = awardImage.gameObject;
        switch (type)
        {
            case SignAwardType.Money:
                BridaRa.EventManager.Broadcast(GameUIEvent.CoinFlyEffect, awardGameObject.transform.position, awardGameObject);
                break;
            case SignAwardType.Diamond:
                BridaRa.EventManager.Broadcast(GameUIEvent.DiamondFlyEffect, awardGameObject.transform.position, awardGameObject);
                break;
        }
    }
}
