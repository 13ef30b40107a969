/*
 * Shows one chest slot of a chest list and runs its unlock countdown. SetSelfData lays out the
 * slot from a saved ChestListLocalItem and its ChestAwardsConfig. OnClickUnlockClick stamps the
 * start time, saves it and starts the Timer coroutine, which moves the bar once a second until the
 * end time passes. OnFinishClick is reached from the finish button or as the video callback; it
 * draws the awards, clears the slot in saved data and destroys this object from the chest dialog's
 * callback. Each state change is written back through SetChestListLocality into the stored list at
 * the item's location.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BridaRa;
using BridaRa.Dialog;

public class ChestListPageItem : MonoBehaviour
{
    public Image boxImage;
    public TextMeshProUGUI openLabel;
    
    public GameObject finish;
    public GameObject clickUnlockRoot;
    public GameObject videoRoot;
    public TextMeshProUGUI countdownLabel;

    public Scrollbar pro;
    
    public GameObject openChestPrefab;
    
    public GameObject openAwardViewPrefab;

    /// <summary>
    /// Kept as beginTime plus the config's cd, in the same units as TimeManager.NowTime.
    /// </summary>
    private int _endTime;  //结束时间
    
    /// <summary>
    /// These defaults keep both fields non-null until SetSelfData or a click replaces them.
    /// </summary>
    private ChestListLocalItem _chestListLocalItem = new ChestListLocalItem();
    private ChestAwardsConfig _chestAwardsConfig = new ChestAwardsConfig();
    
    
    public void SetSelfData(ChestListLocalItem chestListLocalItem)
    {
        _chestListLocalItem = chestListLocalItem;
        
        // All three state roots are hidden first, so a reused item shows only the branch chosen
        // below.
        finish.SetActive(false);
        clickUnlockRoot.SetActive(false);
        videoRoot.SetActive(false);
        
        ChestAwardsConfig chestAwardsConfig = HomeViewChestList.GetChestItemConfig(chestListLocalItem.chestType);
        _chestAwardsConfig = chestAwardsConfig;
        
        boxImage.sprite = chestAwardsConfig.boxSprite;
        boxImage.SetNativeSize();
        
        if (chestListLocalItem.beginCountdown)  //如果开启了倒计时
        {
            videoRoot.SetActive(true);
            
            int beginTime = chestListLocalItem.beginTime;

            _endTime = beginTime + chestAwardsConfig.cd;
            
            // An expired countdown still starts Timer below; Timer's first pass sees s <= 0, shows
            // finish again and stops.
            if (_endTime <= TimeManager.NowTime())  //如果倒计时结束了
            {
                videoRoot.SetActive(false);
                finish.SetActive(true);
            }
            else
            {
                int s = _endTime - TimeManager.NowTime();
                
                // The bar fills as time runs out. With cd 600 and 150 s left, the size is 1 -
                // 150/600 = 0.75.
                pro.size = 1 - s / (float)_chestAwardsConfig.cd;
                RefreshCountdownLabel(s);
            }

            openLabel.gameObject.SetActive(false);
            
            //开始倒计时
            OnBeginCountDown();
            return;
        }
        else
        {
            openLabel.gameObject.SetActive(true);
            
            string hour = "";
            string minute = "";
            // cd is in seconds and is shown in whole units. cd 5400 is 90 minutes and gives
            // 1小时30分钟, cd 600 gives 10分钟, and cd 45 gives 45秒. Leftover seconds are dropped, so cd
            // 90 shows 1分钟.
            int cdMinutes = Mathf.FloorToInt(chestAwardsConfig.cd / 60f);
            if (cdMinutes >= 60)
            {
                int cdHours = Mathf.FloorToInt(cdMinutes / 60f);
                if (cdHours > 0)
                {
                    hour = cdHours + "小时";

                    int min = cdMinutes - cdHours * 60;
                    // A whole number of hours shows no minutes, so 60 min shows only "1小时".
                    if (min > 0)
                    {
                        minute = min + "分钟";
                    }
                }
            }
            
            else if (cdMinutes > 0)
            {
                minute = cdMinutes + "分钟";
                
            }
            
            else
            {
                minute = chestAwardsConfig.cd + "秒";
            }

            openLabel.text = hour + minute;
            clickUnlockRoot.SetActive(true);
        }
    }
    
    //开始解锁
    public void OnClickUnlockClick()
    {
        // Setting beginCountdown is what keeps the Timer loop running.
        _chestListLocalItem.beginCountdown = true;

        _chestListLocalItem.beginTime = TimeManager.NowTime();

        _endTime = _chestListLocalItem.beginTime + _chestAwardsConfig.cd;

        videoRoot.SetActive(true);
        openLabel.gameObject.SetActive(false);
        
        // The new start time is saved before the broadcast and before the coroutine starts.
        SetChestListLocality();
        
        //点击开箱子，抛出事件，让遮挡界面消失
        EventManager.Broadcast(GameUIEvent.ChestListClickUnlock);

        OnBeginCountDown();
    }

    //看视频开启
    public void OnVideoOpenClick()
    {
        // OnFinishClick is passed as the callback, so the video path ends in the same award flow
        // as the finish button.
        VideoManger.OpenVideo(OnFinishClick); 
    }

    //完成解锁
    public void OnFinishClick()
    {
        ChestType sChestType = _chestListLocalItem.chestType;
        ChestAwardsConfig chestAwardsConfig = HomeViewChestList.GetChestItemConfig(sChestType);

        // The awards are drawn once, before the dialog opens, and the same list is later handed to
        // the award view.
        List<AwardViewItemData> awardViewItemDataList =
            HomeViewChestList.GetChestItemConfig(sChestType).GetAwardsResult();
        DialogManager.OpenDialogWithData<ChestAwardsConfig>(
            openChestPrefab, chestAwardsConfig, delegate(DialogBase dialogBase)
            {
                OpenAwardView(awardViewItemDataList);
                // This object is destroyed only inside the callback, so it stays alive until the
                // chest dialog calls back.
                Destroy(gameObject);
            }, new DialogManager.Option() {showPopupAnim = false ,hideBlackMask = false});

        _chestListLocalItem.existBox = false;
        // Clearing beginCountdown also ends a running Timer at its next loop check. existBox false
        // marks the stored slot as empty.
        _chestListLocalItem.beginCountdown = false;
        SetChestListLocality();
        
        //广播，点解解锁制定chest
        EventManager.Broadcast(GameUIEvent.ChestListOpenChest, this);
        
        //开宝箱成就
        AchievementData achievementLocalityData = AchievementData.GetAchievementLocalityData();
        // The counter is read, incremented and written back; it persists only through the Set
        // call.
        achievementLocalityData.achievementOpenBox.proceedCount++;
        AchievementData.SetAchievementLocalityData(achievementLocalityData);
    }

    //更新本地数据
    public void SetChestListLocality()
    {
        List<ChestListLocalItem> tempList = HomeViewChestListLocality.GetHomeViewChestListLocality();
        // location is this chest's index in the stored list and must lie inside it. The whole list
        // is written back with only that slot replaced.
        tempList[_chestListLocalItem.location] = _chestListLocalItem;

        HomeViewChestListLocality.SetHomeViewChestListLocality(tempList);
    }

    //打开获取奖励界面
    public void OpenAwardView(List<AwardViewItemData> awardViewItemDataList)
    {
        DialogManager.OpenDialogWithData<List<AwardViewItemData>>(
            openAwardViewPrefab, awardViewItemDataList, delegate(DialogBase dialogBase)
            {
                EventManager.Broadcast(GameUIEvent.ChestListOpenChestEnd);
            }, new DialogManager.Option() { showPopupAnim = true ,hideBlackMask = false});
    }
    
    
    public bool GetBeginCountdown()
    {
        return _chestListLocalItem.beginCountdown;
    }
    
    //开始倒数
    public void OnBeginCountDown()
    {
        StartCoroutine(Timer());
    }
    /// <summary>
    /// Each pass recomputes the remaining seconds from the clock instead of decrementing a counter,
    /// so a late tick does not drift.
    /// </summary>
    private IEnumerator Timer()
    {
        while (_chestListLocalItem.beginCountdown)
        {
            int s = _endTime - TimeManager.NowTime();
            pro.size = 1 - s / (float)_chestAwardsConfig.cd;
            
            Debug.Log(pro.size);
            if (s <= 0)
            {
                videoRoot.SetActive(false);
                finish.SetActive(true);
                // StopAllCoroutines ends this loop at its next yield, so the finish state is set
                // once.
                Stop();
            }
            else
            {
                RefreshCountdownLabel(s);
            }

            yield return new WaitForSeconds(1);
        }
    }
    
    //停止
    private void Stop()
    {
        StopAllCoroutines();
    }
    
    //刷新文字
    private void RefreshCountdownLabel(int s)
    {
        string hour = "";
        string minute = "";
        string second = "";
        int hourS = 0;
        int minuteS = 0;
        int secondS = 0;
        
        // Above 3600 s it shows hours and minutes and drops seconds, so 3725 gives 1小时2分钟. Above
        // 60 it shows minutes and seconds, so 61 gives 1分钟1秒. Exactly 3600 falls to the middle
        // branch and shows 60分钟0秒; 60 or less shows seconds only.
        if (s > 3600) //一个小时
        {
            hourS = Mathf.FloorToInt(s / 3600f);
            minuteS = Mathf.FloorToInt((s - hourS * 3600) / 60f);
            
            hour = hourS + "小时";
            
            if (minuteS > 0)
            {
                minute = minuteS + "分钟";
            }
            
        }
        else if (s > 60)
        {
            minuteS = Mathf.FloorToInt(s / 60f);
            secondS = s - minuteS * 60;
            minute = minuteS + "分钟";
            second = secondS + "秒";
        }
        else
        {
            second = s + "秒";
        }
        
        countdownLabel.text = hour + minute + second;
    }
}
