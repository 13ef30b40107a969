/*
 * Initializes the game SDK on Awake and offers a retry dialog when there is no network or
 * initialization fails. On success it stores the user's unique ID in a static field, raises
 * OnInitSuccess and then initializes the reward video ad, whose load request reads that ID.
 */
using ByteDance.Union;
using UnityEngine;
using UnityEngine.Events;
using BridaRa;

/// <summary>
/// SDK初始化入口
/// </summary>
public class LightGameSDKComponent : MonoBehaviour
{
    public UnityEvent OnInitSuccess = new UnityEvent();
    public static string UserUniqueID;
    void Awake()
    {
        Init();
    }

    /// <summary>
    /// SDK初始化
    /// </summary>
    public void Init()
    {
        // When offline, the SDK call is skipped and the retry dialog opens straight away.
        if(Application.internetReachability==NetworkReachability.NotReachable)
        {
            WarningAndReInit();
            return;
        }
        LGSDKCore.Init(
            lgInitSuccessInfo =>
            {
                Log.D("deviceID = " + lgInitSuccessInfo.DeviceID + "--installID = " + lgInitSuccessInfo.InstallID + "--ssID = " + lgInitSuccessInfo.SsID + "--userUniqueID=" + lgInitSuccessInfo.UserUniqueID);
                Toast.Show("InitSuccess", 2, 0.2f,null);
                // Set before RewardVideoAd.Init below, since its ad request sends this ID.
                UserUniqueID = lgInitSuccessInfo.UserUniqueID;
                OnInitSuccess?.Invoke();
                RewardVideoAd.Init();
            },
            (errorCode, errorMessage) =>
            {
                string dataString = string.Format("Init Fail errCode = {0}, errMessage = {1}",
                    errorCode, errorMessage);
                Log.D(dataString);
                Toast.Show(dataString, 2, 0.2f, null);
                WarningAndReInit();
            });
    }

    private void WarningAndReInit()
    {
        // The retry button calls Init again, so each retry goes back through the network check and
        // the SDK call.
        CustomDialog.Show(new CustomDialogData("当前无网络，请检测联网状态",Init){buttonLabel = "重试"});   
    }
}
