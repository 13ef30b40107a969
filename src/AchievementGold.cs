/*
 * Resets the gold achievement to a 500-coin award with progress cleared; the target is 100 times
 * 3, 4 or 5, since maxNumber+1 lets 5 be drawn.
 */
using UnityEngine;

public class AchievementGold : AchievementBase
{
    //设置金币大师初始数据
    public override void SetInit()
    {
        name = "金币大师";
        awardType = AwardType.COIN;
        awardNumber = 500;
        minNumber = 3;
        maxNumber = 5;
        proceedCount = 0;
        finishCount = 100 * Random.Range(minNumber,maxNumber+1);
        getAward = false;
    }
}
