/*
 * Keeps one reward video ad for the whole game in static state. Init creates the ad with load
 * callbacks and requests a load, and must run before Show. The callbacks set _isLoaded when the ad
 * loads and _isReady when it is cached, and a load error clears _isLoaded. Show plays the ad only
 * when it is ready and calls onSuccess if the reward is verified. Otherwise it shows a toast and
 * asks for a reload, which is refused within 30 seconds of the last request.
 */
using ByteDance.Union;
using UnityEngine;
using BridaRa;

public class RewardVideoAd{

    static readonly string RewordVideoAdId = "YOUR_REWARD_VIDEO_AD_ID";
    /// <summary>
    /// Seconds that must pass after a load request before ReloadAd will request again.
    /// </summary>
    static readonly float RewordVideoAdInterval = 30;
    /// <summary>
    /// Time of the last load request, for the interval check in ReloadAd.
    /// </summary>
    static float lastLoadTime = 0;
    private static LGAbsRewardVideoAd _rewardVideoAd;

    /// <summary>
    /// _isLoaded blocks repeat load requests, while _isReady gates Show.
    /// </summary>
    private static bool _isLoaded = false;
    private static bool _isReady = false;
    public delegate void OnRewardAdVerify(bool success);

    public static void Init()
    {
        _rewardVideoAd = CreatRewardVideoAd();
        LoadAd();
    }

    public static void Show(System.Action onSuccess)
    {
        if (_isReady)
        {
            _rewardVideoAd.ShowRewardAd();
            // The callback clears itself on its first call, so a later Show binds its own
            // onSuccess. Both flags are reset but no load is requested here, so the next Show
            // finds the ad not ready and reloads.
            _rewardVideoAd.OnRewardAdVerify_Interaction = (b, f, arg3) =>
            {
                if (b)
                {
                    onSuccess();
                }
                _rewardVideoAd.OnRewardAdVerify_Interaction = null;
                _isReady = false;
                _isLoaded = false;
            };
        }
        else
        {
            Toast.Show("视频准备中。。。", 2, 0.2f, null);
            ReloadAd();
        }

    }
    /// <summary>
    /// 创建激励视频广告
    /// </summary>
    private static LGAbsRewardVideoAd CreatRewardVideoAd()
    {
        LGAbsRewardVideoAd ad = LGSDKAd.MediationAdService.CreateRewardVideoAd();
        ad.OnRewardAdLoaded = () =>
        {
            _isLoaded = true;
        };

        ad.OnRewardAdCached = () =>
        {
            _isReady = true;
        };

        ad.OnLoadError = (i,s)=>
        {
            _isLoaded = false;
            Debug.Log("激励视频广告加载失败, CODE:" + i +", "+s);
        };
        return ad;
    }

    /// <summary>
    /// 加载广告
    /// </summary>
    private static void LoadAd()
    {
        // While a loaded ad is held, no new request is sent and a toast is shown instead.
        if (!_isLoaded)
        {
            LGRewardVideoAdRequestParams requestParams = new LGRewardVideoAdRequestParams();
            requestParams.expectedImageSize = new LGBaseAdRequestParams.ExpectedImageSize(1280, 720);
            requestParams.android_AdId = RewordVideoAdId;
            // Uses the ID stored by LightGameSDKComponent on SDK init; it is null if that has not
            // happened yet.
            requestParams.userID =
                LightGameSDKComponent.UserUniqueID;
            requestParams.videoPlayOrientation =
                LGBaseAdRequestParams.VideoPlayOrientation.IMPL_FULL_SCREEN_LANDSCAPE;
            _rewardVideoAd.LoadRewardAd(requestParams);
            lastLoadTime = Time.time;
        }
        else
        {
            Toast.Show("资源正在加载中", 2, 0.2f, null);
        }
    }

    private static void ReloadAd()
    {
        // A load at 10 s blocks reloads until 40 s: at 25 s, 15 < 30 shows the toast, and at 45 s,
        // 35 ≥ 30 lets LoadAd run.
        if (Time.time - lastLoadTime<RewordVideoAdInterval)
        {
            Toast.Show("广告加载中，请稍后", 2, 0.2f, null);
            return;
        }
        LoadAd();
    }
}
