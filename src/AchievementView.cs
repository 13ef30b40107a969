/*
 * Shows the daily task panel: six rows, one per task, plus a bar and a button for the all-tasks
 * reward. RefreshItem loads the saved record, keeps it in _achievementData and hands each row that
 * record's task object. RefreshActive counts claimed tasks on those same objects. When a row is
 * claimed, it marks the shared task and broadcasts OneTaskFinish, which reruns RefreshActive, so
 * the bar updates without a reload. ActiveGetClick pays activeAwardNumber diamonds once all six
 * are claimed and stores finishAllTask.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using BridaRa;
using BridaRa.Dialog;

public class AchievementView : DialogBase
{
    public GameObject commonTasksRoot;

    public GameObject activeRoot;
    public Scrollbar pro;

    /// <summary>
    /// Diamonds paid by ActiveGetClick and shown in activeAwardText; it is hidden from the
    /// Inspector, so 100 is used unless code changes it.
    /// </summary>
    [HideInInspector]
    public int activeAwardNumber = 100;

    public TextMeshProUGUI proText;

    public TextMeshProUGUI activeAwardText;

    public Image buttonImage;
    public Sprite buttonProceedSprite;
    public Sprite buttonGetSprite;
    public Sprite buttonFinishSprite;
    public TextMeshProUGUI buttonText;

    public GameObject commonTasksItem;

    /// <summary>
    /// Claimed-task count from the last RefreshActive, which ActiveGetClick reads.
    /// </summary>
    private int _achievementFinishNumber;

    private AchievementData _achievementData = new AchievementData();

    public GameObject awardPrototype;


    private void Start()
    {
        // RefreshItem runs first because RefreshActive reads _achievementData, and RefreshItem is
        // what loads it.
        RefreshItem();

        RefreshActive();
    }

    private void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so a disabled panel does not react to
        // claims.
        EventManager.AddListener(GameUIEvent.OneTaskFinish, OneTaskFinish);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener(GameUIEvent.OneTaskFinish, OneTaskFinish);
    }

    private void OneTaskFinish()
    {
        RefreshActive();
    }

    private void RefreshItem()
    {
        activeAwardText.text = activeAwardNumber.ToString();

        AchievementData achievementData = AchievementData.GetAchievementLocalityData();

        _achievementData = achievementData;

        // Destroy takes effect at the end of the frame, so childCount and the indexes stay stable
        // while this loop runs.
        for (int i = 0; i < commonTasksRoot.transform.childCount; i++)
        {
            Destroy(commonTasksRoot.transform.GetChild(i).gameObject);
        }

        // The switch fixes the row order (gold, diamond, video, card, open box, pass level), and
        // its six cases match the loop bound.
        for (int i = 0; i < 6; i++)
        {
            GameObject item = GameObject.Instantiate(commonTasksItem.gameObject, Vector3.zero,
                    transform.rotation, commonTasksRoot.transform);

            switch (i)
            {
                case 0:
                    item.GetComponent<AchievementViewItem>().SetData(achievementData.achievementGold);
                    break;
                case 1:
                    item.GetComponent<AchievementViewItem>().SetData(achievementData.achievementDiamond);
                    break;
                case 2:
                    item.GetComponent<AchievementViewItem>().SetData(achievementData.achievementVideo);
                    break;
                case 3:
                    item.GetComponent<AchievementViewItem>().SetData(achievementData.achievementCard);
                    break;
                case 4:
                    item.GetComponent<AchievementViewItem>().SetData(achievementData.achievementOpenBox);
                    break;
                case 5:
                    item.GetComponent<AchievementViewItem>().SetData(achievementData.achievementPassLevel);
                    break;
            }

        }

    }

    private void RefreshActive()
    {
        // Counts tasks whose reward has been claimed, not those that have merely reached their
        // target. For example, four claims give a bar size of 4/6 ≈ 0.67 and the text 4/6.
        int achievementFinishNumber = 0;

        if (_achievementData.achievementGold.getAward)
        {
            achievementFinishNumber++;
        }
        if (_achievementData.achievementDiamond.getAward)
        {
            achievementFinishNumber++;

        }
        if (_achievementData.achievementVideo.getAward)
        {
            achievementFinishNumber++;
        }
        if (_achievementData.achievementCard.getAward)
        {
            achievementFinishNumber++;
        }
        if (_achievementData.achievementOpenBox.getAward)
        {
            achievementFinishNumber++;
        }
        if (_achievementData.achievementPassLevel.getAward)
        {
            achievementFinishNumber++;
        }


        pro.size = achievementFinishNumber * 1.0f / 6;

        proText.text = achievementFinishNumber.ToString() + "/" + 6.ToString();

        _achievementFinishNumber = achievementFinishNumber;


        if (achievementFinishNumber >= 6)
        {
            buttonText.text = "领取";
            buttonImage.sprite = buttonGetSprite;
        }
        else
        {
            buttonText.text = "进行中";
            buttonImage.sprite = buttonProceedSprite;
        }

        // Checked last, so a reward that has already been taken overrides both labels set above.
        if (_achievementData.finishAllTask)
        {
            buttonText.text = "已完成";
            buttonImage.sprite = buttonFinishSprite;
        }
    }

    public void ActiveGetClick()
    {
        // Reloaded with the rows, so a claim stored since the panel opened is seen, the daily reset
        // can run, and the rows go on sharing the panel's task objects.
        RefreshItem();
        RefreshActive();


        if (_achievementData.finishAllTask)
        {
            Toast.Show("已完成", 2);

            return;
        }





        // Counted by RefreshActive from the data loaded just above.
        if (_achievementFinishNumber >= 6)
        {
            GamePlayerData.AddDiamond(activeAwardNumber);

            EventManager.Broadcast<Vector3, GameObject>(GameUIEvent.DiamondFlyEffect, awardPrototype.transform.position, awardPrototype);

            // Saved right after paying, so reopening the panel shows the reward as taken and the
            // finishAllTask check above returns early.
            _achievementData.finishAllTask = true;
            AchievementData.SetAchievementLocalityData(_achievementData);

            buttonText.text = "已完成";
            buttonImage.sprite = buttonFinishSprite;
        }
        else
        {
            Toast.Show("进行中", 2);

        }



    }


}
