/*
 * Keeps the six daily tasks in one saved record and re-rolls them once a new day begins.
 * GetAchievementLocalityData loads the record, resets every task when its time stamp is older than
 * today's, saves it and returns it. Callers change the returned object and write it back with
 * SetAchievementLocalityData.
 */
using UnityEngine;

public class AchievementData
{
    /// <summary>
    /// Storage key for the whole record; loading and saving both use it.
    /// </summary>
    public static string dataKey = "AchievementLocalityData";

    public bool getTask;

    public int time;

    /// <summary>
    /// 完成了这所有的任务
    /// </summary>
    public bool finishAllTask;

    public AchievementGold achievementGold = new AchievementGold();
    public AchievementDiamond achievementDiamond = new AchievementDiamond();
    public AchievementVideo achievementVideo = new AchievementVideo();
    public AchievementCard achievementCard = new AchievementCard();
    public AchievementOpenBox achievementOpenBox = new AchievementOpenBox();
    public AchievementPassLevel achievementPassLevel = new AchievementPassLevel();

    public static AchievementData GetAchievementLocalityData()
    {
        // ES3 returns the given new record when nothing is saved under the key, which leaves time
        // at 0 and forces the reset below.
        AchievementData achievementData = ES3.Load(dataKey, new AchievementData());

        int newTime = TimeManager.DateTimeToStamp(System.DateTime.Now.Date);

        if (achievementData.time == 0 || achievementData.time < newTime)
        {
            achievementData.getTask = true;
            achievementData.time = TimeManager.NowTime();
            achievementData.achievementGold.SetInit();
            achievementData.achievementDiamond.SetInit();
            achievementData.achievementVideo.SetInit();
            achievementData.achievementCard.SetInit();
            achievementData.achievementOpenBox.SetInit();
            achievementData.achievementPassLevel.SetInit();
            achievementData.finishAllTask = false;

            SetAchievementLocalityData(achievementData);
        }

        return achievementData;
    }
    public static void SetAchievementLocalityData(AchievementData achievementData)
    {
        ES3.Save(dataKey, achievementData);
    }
}
