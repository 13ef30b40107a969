using UnityEngine;
using UnityEngine.EventSystems;

namespace BridaRa
{
    /// <summary>
    /// 微信小游戏输入管理器
    /// </summary>
    [RequireComponent(typeof(StandaloneInputModule))]
    [AddComponentMenu("微信小游戏TouchInputOverride")]
    public class WechatTouchInputOverride : BaseInput
    {
    }
}
