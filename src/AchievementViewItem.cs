/*
 * Draws one daily task row and lets the player claim its reward. SetData keeps a reference to the
 * task object passed by the panel and sets the bar, texts, icon and sprites from it. GetClick pays
 * the reward and marks the task claimed, both in a freshly loaded record, which is saved, and in
 * the shared object. It then adds one to taskActive in the VIP data and broadcasts OneTaskFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using BridaRa;

public class AchievementViewItem : MonoBehaviour
{
    public TextMeshProUGUI describeText;

    public Scrollbar pro;

    public TextMeshProUGUI proText;

    public TextMeshProUGUI awardAmount;

    public Image awardImage;
    public Sprite moneySprite;
    public Sprite diamondSprite;

    public Image bgImage;
    public Sprite proceedSprite;
    public Sprite getSprite;
    public Sprite finishSprite;

    public Image buttonImage;
    public Sprite buttonProceedSprite;
    public Sprite buttonGetSprite;
    public Sprite buttonFinishSprite;
    public TextMeshProUGUI buttonText;
    public GameObject getRoot;

    public GameObject awardPrototype;
    /// <summary>
    /// Placeholder, so GetClick has an object before SetData replaces it.
    /// </summary>
    private AchievementBase _achievementBase = new AchievementBase();


    public void SetData(AchievementBase achievementBase)
    {
        _achievementBase = achievementBase;
        // The first 1.0f makes the division floating point; for example, 2 of 3 gives 0.667 and
        // the text 2/3. SetInit always draws a target of at least 1.
        float progress = achievementBase.proceedCount * 1.0f / achievementBase.finishCount * 1.0f;

        describeText.text = achievementBase.name;
        pro.size = progress;

        proText.text = achievementBase.proceedCount.ToString() + "/" + achievementBase.finishCount.ToString();
        awardAmount.text = achievementBase.awardNumber.ToString();

        switch (achievementBase.awardType)
        {
            case AwardType.COIN:
                awardImage.sprite = moneySprite;
                break;
            case AwardType.DIAMOND:
                awardImage.sprite = diamondSprite;
                break;
        }
        awardImage.SetNativeSize();


        // A count at or past the target offers the claim, and the getAward check after it
        // overrides both states.
        if (progress >= 1.0f)
        {
            bgImage.sprite = getSprite;
            buttonText.text = "领取";
            buttonImage.sprite = buttonGetSprite;
        }
        else
        {
            bgImage.sprite = proceedSprite;
            buttonText.text = "进行中";
            buttonImage.sprite = buttonProceedSprite;
        }

        if (achievementBase.getAward)
        {
            bgImage.sprite = finishSprite;
            buttonText.text = "已完成";
            buttonImage.sprite = buttonFinishSprite;

            // Claimed rows are moved to the end of the list by Downward after 0.1 s.
            StartCoroutine(Timer());
        }

    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(0.1f);

        Downward();
    }

    public void Downward()
    {
        // Leaving the parent and re-entering it puts this row last among its siblings, while false
        // keeps its local position, rotation and scale. This needs both a parent and a
        // grandparent.
        Transform root = transform.parent;

        transform.SetParent(root.parent, false);
        transform.SetParent(root, false);
    }

    public void GetClick()
    {
        float progress = _achievementBase.proceedCount * 1.0f / _achievementBase.finishCount * 1.0f;

        if (_achievementBase.getAward)
        {
            Toast.Show("已完成", 2);

            return;
        }

        if (progress >= 1.0f)
        {
            Toast.Show("领取奖励", 2);


            if (_achievementBase.awardType == AwardType.COIN)
            {
                GamePlayerData.AddMoney(_achievementBase.awardNumber);

                EventManager.Broadcast<Vector3, GameObject>(GameUIEvent.CoinFlyEffect, awardPrototype.transform.position, awardPrototype);
            }
            else if (_achievementBase.awardType == AwardType.DIAMOND)
            {
                GamePlayerData.AddDiamond(_achievementBase.awardNumber);

                EventManager.Broadcast<Vector3, GameObject>(GameUIEvent.DiamondFlyEffect, awardPrototype.transform.position, awardPrototype);
            }

            // A fresh load is edited and saved, not the panel's in-memory record, and the task is
            // found by the name that SetInit gave it.
            AchievementData achievementData = AchievementData.GetAchievementLocalityData();

            if (_achievementBase.name == achievementData.achievementGold.name)
            {
                achievementData.achievementGold.getAward = true;
            }
            else if (_achievementBase.name == achievementData.achievementDiamond.name)
            {
                achievementData.achievementDiamond.getAward = true;
            }
            else if (_achievementBase.name == achievementData.achievementVideo.name)
            {
                achievementData.achievementVideo.getAward = true;
            }
            else if (_achievementBase.name == achievementData.achievementCard.name)
            {
                achievementData.achievementCard.getAward = true;
            }
            else if (_achievementBase.name == achievementData.achievementOpenBox.name)
            {
                achievementData.achievementOpenBox.getAward = true;
            }
            else if(_achievementBase.name == achievementData.achievementPassLevel.name)
            {
                achievementData.achievementPassLevel.getAward = true;
            }



            // Also marks the shared object, so the panel's RefreshActive, triggered below, counts
            // this claim.
            _achievementBase.getAward = true;

            AchievementData.SetAchievementLocalityData(achievementData);

            // Redraws this row as claimed, which also starts the delayed Downward.
            SetData(_achievementBase);

            VipUpgradeData vipUpgradeData = VipData.GetVipLocalityData();

            vipUpgradeData.taskActive += 1;

            VipData.SetVipLocalityData(vipUpgradeData);

            // Moves the row at once; the delayed call from SetData repeats the move, and a second
            // move still leaves it last.
            Downward();

            EventManager.Broadcast(GameUIEvent.OneTaskFinish);

        }
        else
        {
            Toast.Show("进行中", 2);

        }



    }

}
