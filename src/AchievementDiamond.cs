/*
 * Resets the diamond achievement to a 50-diamond award with no progress; Random.Range excludes its
 * upper bound, so the target is 100 or 200.
 */
using UnityEngine;

public class AchievementDiamond : AchievementBase
{
    public override void SetInit()
    {
        name = "钻石大师";
        awardType = AwardType.DIAMOND;
        awardNumber = 50;
        minNumber = 1;
        maxNumber = 2;
        finishCount = 100 * Random.Range(minNumber, maxNumber + 1);
        proceedCount = 0;
        getAward = false;
    }
}
