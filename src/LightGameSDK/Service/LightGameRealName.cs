/*
 * Connects the SDK's real-name and anti-addiction checks to UnityEvents. Awake sets global static
 * callbacks on LGAbsRealName, so the most recently woken instance receives those results, while
 * CheckDeviceRealName reports through callbacks passed with each call.
 */
using ByteDance.Union;
using UnityEngine;
using UnityEngine.Events;

namespace LightGameSDK.Service
{
    public class LightGameRealName : MonoBehaviour
    {
        LGAbsRealName _realName = new LGAbsRealName();

        void Awake()
        {
            // This is a static assignment: it replaces any callback set before, including one set
            // by another instance.
            LGAbsRealName.GlobalAntiAddictionCallback = IfResultAutoPopupCloseApplication;
            LGAbsRealName.GlobalRealNameSuccessCallback = (isAdult, rewardInfo) =>
            {
                Debug.Log("GlobalRealNameSuccessCallback:" + isAdult);
                onRealNameSuccess?.Invoke(isAdult);
            };
            LGAbsRealName.GlobalRealNameFailCallback = (i, s) =>
            {
                Debug.Log("GlobalRealNameFailCallback:" + i + s);
                onRealNameFail?.Invoke(i, s);
            };
        }

        public void CheckDeviceRealName()
        {
            _realName.CheckDeviceRealName(
                (b, areTeenager) => { onCheckDeviceRealNameSuccess?.Invoke(b, areTeenager); },
                (i, s) => { onCheckDeviceRealNameFail?.Invoke(i, s); });
        }

        public UnityEvent<bool> onRealNameSuccess = new UnityEvent<bool>();
        public UnityEvent<int, string> onRealNameFail = new UnityEvent<int, string>();

        /// <summary>
        /// Both bools are passed through unchanged from the SDK's check callback, in the order it
        /// gives them.
        /// </summary>
        public UnityEvent<bool, bool> onCheckDeviceRealNameSuccess = new UnityEvent<bool, bool>();
        public UnityEvent<int, string> onCheckDeviceRealNameFail = new UnityEvent<int, string>();

        /// <summary>
        /// 点击防沉迷弹框 自动弹窗关闭APP
        /// </summary>
        /// <param name="result">防沉迷结果结构体</param>
        public static void IfResultAutoPopupCloseApplication(LGAntiAddictionResult result)
        {
            Debug.Log("点击防沉迷弹框确认按钮" + result?.ToString());
            // A null result is logged and ignored; only a result with AutoPopup set closes the
            // app.
            if (result != null && result.AutoPopup)
            {
                Application.Quit();
            }
        }
    }
}
