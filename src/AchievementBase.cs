/// <summary>
/// Shared data for an achievement goal. Subclasses fill it in through SetInit.
/// </summary>
public class AchievementBase
{
    /// <summary>
    /// 成就命名
    /// </summary>
    public string name = "";
    
    /// <summary>
    /// 奖励类型
    /// </summary>
    public AwardType awardType;
    /// <summary>
    /// 成就奖励数量
    /// </summary>
    public int awardNumber;
    /// <summary>
    /// 目标计数的最小值
    /// </summary>
    public int minNumber;
    /// <summary>
    /// 目标计数的最大值
    /// </summary>
    public int maxNumber;
    /// <summary>
    /// 进行中计数
    /// </summary>
    public int proceedCount;
    /// <summary>
    /// 成就完成目标计数
    /// </summary>
    public int finishCount;
    /// <summary>
    /// 是否领取奖励
    /// </summary>
    public bool getAward;

    /// <summary>
    /// 设置数据初始化
    /// </summary>
    public virtual void SetInit()
    {
        
    }
}
