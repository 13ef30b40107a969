/// <summary>
/// Holds the string keys passed to EventManager to name UI events, so a raiser and its listeners
/// match only when they use the same field. The keys cover currency and stamina changes and their
/// fly effects, chest-list unlock, open and fly events, tank selection and display, matching
/// progress, music and the Day7 award. Listeners such as ChestListPage and DiamondLabel pass these
/// fields to AddListener and RemoveListener with matching generic argument types. Each value equals
/// its field name except StopMusic, whose key is "PlayHomeBgMusic". The fields are static and not
/// readonly, so reassigning one changes the key for every later subscription and raise.
/// </summary>
public class GameUIEvent
{
    public static string CoinFlyEffect = "CoinFlyEffect"; // 金币飞行特效
    public static string CoinChange = "CoinChange"; // 金币数量发生变化
    public static string DiamondFlyEffect = "DiamondFlyEffect"; // 钻石飞行特效
    public static string DiamondChange = "DiamondChange"; // 钻石数量发生变化
    public static string StaminaFlyEffect = "StaminaFlyEffect"; // 体力飞行特效
    public static string StaminaChange = "StaminaChange"; // 体力发生变化
    public static string TankDebrisFlyEffect = "TankDebrisFlyEffect"; // 零件飞行特效
    public static string ChipDebrisFlyEffect = "ChipDebrisFlyEffect"; // 芯片飞行特效

    public static string ChestListClickUnlock = "ChestListClickUnlock"; // 宝箱打开点击事件
    public static string ChestListOpenChest = "ChestListOpenChest"; // 宝箱界面上的宝箱打开了
    public static string OneBoxFly = "OneBoxFly"; // 一个宝箱飞行动画

    public static string OneTaskFinish = "OneTaskFinish"; // 一个任务任务完成

    public static string ChestListOpenChestEnd = "ChestListOpenChestEnd"; // 任务栏宝箱打开完了
    
    public static string ChangeTankOfficer = "ChangeTankOfficer"; // 改变已出战的坦克编制
    public static string CloseChangeTank = "CloseChangeTank"; // 关闭修改坦克界面
    public static string DischargeTank = "DischargeTank"; // 判断是否改变坦克
    public static string ChangeHomeTank = "ChangeHomeTank"; // 改变已出战的坦克编制
    
    public static string PopupCanvasChangeCamera = "PopupCanvasChangeCamera"; // 改变传入相机
    public static string HomeTankShowExplainView = "HomeTankShowExplainView"; // 显示坦克说明界面
    public static string HomeTankCloseExplainView = "HomeTankCloseExplainView"; // 关闭坦克说明界面
    public static string OpenHomeTankShow = "OpenHomeTankShow"; // 显示坦克
    public static string CloseHomeTankShow = "CloseHomeTankShow"; // 关闭坦克
    
    public static string RecoverStamina = "RecoverStamina"; // 恢复体力
    public static string CloseRecoverStamina = "CloseRecoverStamina"; // 关闭体力恢复界面

    public static string ChangeMatchingProgress = "ChangeMatchingProgress"; // 修改匹配进度
    public static string MatchingEnd = "MatchingEnd"; // 匹配进度条完成
    public static string MatchingBossSucceed = "MatchingBossSucceed"; // 匹配进度条完成

    public static string ChangeChip = "ChangeChip";
    
    public static string PlayClickMusic = "PlayClickMusic"; //播放点击的音乐
    public static string StopMusic = "PlayHomeBgMusic"; //播放战斗结束后的背景音乐
    public static string RecoverMusic = "RecoverMusic"; //重新播放战斗再开始的背景音乐

    public static string SliderChangeTank = "SliderChangeTank"; // 当玩家向滑动屏幕时

    public static string Day7GetAward = "Day7GetAward"; // 七日签到获得奖励
    public static string CloseDay7GetAward = "CloseDay7GetAward"; // 关闭七日签到获得奖励
}
