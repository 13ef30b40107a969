namespace Utility.EventCenter
{
    /// <summary>
    /// The string values are the event keys. Anything matching the old string stops receiving the
    /// event if a value changes, but renaming a constant does not affect this.
    /// </summary>
    public class FrameworkEvents
    {
        /// <summary>
        /// 游戏窗口显示
        /// </summary>
        public const string GameOnShow = "GameOnShow";

        /// <summary>
        /// 游戏窗口关闭
        /// </summary>
        public const string GameOnHide = "GameOnHide";
    }
}
