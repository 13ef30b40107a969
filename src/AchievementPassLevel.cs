/*
 * Resets a daily task: 30 diamonds, no progress, unclaimed, and a target of 1 to 3, since the +1
 * offsets Random.Range's exclusive int maximum.
 */
using UnityEngine;

public class AchievementPassLevel : AchievementBase
{
    public override void SetInit()
    {
        name = "闯关";
        awardType = AwardType.DIAMOND;
        awardNumber = 30;
        minNumber = 1;
        maxNumber = 3;
        proceedCount = 0;
        getAward = false;
        finishCount = Random.Range(minNumber, maxNumber + 1);
    }
}
