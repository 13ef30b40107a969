/*
 * Resets a daily task: 800 coins, no progress, unclaimed, and a target of 1 to 3, since the +1
 * offsets Random.Range's exclusive int maximum.
 */
using UnityEngine;

public class AchievementVideo : AchievementBase
{
    public override void SetInit()
    {
        name = "观看视频";
        awardType = AwardType.COIN;
        awardNumber = 800;
        minNumber = 1;
        maxNumber = 3;
        proceedCount = 0;
        getAward = false;
        finishCount = Random.Range(minNumber, maxNumber + 1);
    }
}
