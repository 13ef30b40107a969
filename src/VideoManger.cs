/*
 * Shows a rewarded video ad and, when it reports success, runs the caller's reward and then counts
 * the view toward the video achievement and VIP progress.
 */
using UnityEngine;


public class VideoManger
{
    public static void OpenVideo(System.Action onSucceed)
    {
        RewardVideoAd.Show(
            () =>
            {
                onSucceed();
                AchievementData achievementData = AchievementData.GetAchievementLocalityData();
                // 成就处理
                achievementData.achievementVideo.proceedCount++;
                AchievementData.SetAchievementLocalityData(achievementData);

                // VIP 计算
                VipUpgradeData vipUpgradeData = VipData.GetVipLocalityData();
                // This video count is one of the three thresholds that GetVipLevel checks.
                vipUpgradeData.videoCount = vipUpgradeData.videoCount + 1;
                VipData.SetVipLocalityData(vipUpgradeData);
            }
        );
    }

}
