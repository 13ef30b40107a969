/*
 * Resets a daily task: 60 diamonds, no progress, unclaimed, and a target of 1 to 3, since the +1
 * offsets Random.Range's exclusive int maximum.
 */
using UnityEngine;

public class AchievementCard : AchievementBase
{
    public override void SetInit()
    {
        name = "抽卡";
        awardType = AwardType.DIAMOND;
        awardNumber = 60;
        minNumber = 1;
        maxNumber = 3;
        proceedCount = 0;
        getAward = false;
        finishCount = Random.Range(minNumber, maxNumber + 1);
    }
}
