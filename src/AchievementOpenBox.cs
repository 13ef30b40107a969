/*
 * Resets a daily task: 300 coins, no progress, unclaimed, and a target of 1 to 3, since the +1
 * offsets Random.Range's exclusive int maximum.
 */
using UnityEngine;

public class AchievementOpenBox : AchievementBase
{
    public override void SetInit()
    {
        name = "开宝箱";
        awardType = AwardType.COIN;
        awardNumber = 300;
        minNumber = 1;
        maxNumber = 3;
        proceedCount = 0;
        getAward = false;
        finishCount = Random.Range(minNumber, maxNumber + 1);
    }
}
