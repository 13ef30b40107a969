/*
 * Wraps a reward video ad from the mediation ad service in a component whose settings come from
 * the Inspector and whose SDK callbacks are re-raised as UnityEvents. Awake creates the ad object
 * and wires each callback, and OnDestroy disposes it. Two flags track the cycle: _isLoaded is true
 * while a load request is out and is cleared when the ad is cached or fails, and _isReady is set
 * by the cached event only while the component is enabled. ShowAd and ShowAdWithSenseInfo show a
 * ready ad and clear readiness; otherwise they start a load, so the first call only requests an
 * ad.
 */
using ByteDance.Union;
using UnityEngine;
using UnityEngine.Events;
using BridaRa;

namespace LightGameSDK.Ad
{
    public class LightGameRewardAd : MonoBehaviour
    {
        [Header("横屏/竖屏")] public ORIENTATION orientation = ORIENTATION.HORIZONTAL;

        [Header("android 广告位ID,Android 平台必填")] public string androidAdId;
        [Header("iOS 广告位ID,iOS 平台必填")] public string iOSAdId;
        [Header("请求广告尺寸")] public Vector2Int expectedImageSize = new Vector2Int(1080, 1920);
        [Header("用户ID 或者设备ID 唯一标识用户 * 必传参数")] public string userID;
        [Header("奖励名称")] public string rewardName;
        [Header("奖励数量")] public int rewardAmount;
        [Header("透传信息")] public string mediaExtra;

        [Header("广告展示场景,默认为自定义场景,ShowAdWithSenseInfo() 用到")]
        public LGRitScenesType ritScenesType;

        [Header("自定义场景信息,ShowAdWithSenseInfo() 用到")] public string customRitScenes;


        [Space] public UnityEvent onRewardAdLoaded = new UnityEvent();
        public UnityEvent onRewardAdCached = new UnityEvent();
        public IntStringUnityEvent onLoadError = new IntStringUnityEvent();
        public UnityEvent onAdShow = new UnityEvent();
        public UnityEvent onAdClose = new UnityEvent();
        public BoolFloatStringUnityEvent onRewardAdVerify = new BoolFloatStringUnityEvent();

        public UnityEvent onVideoComplete = new UnityEvent();
        public UnityEvent onVideoError = new UnityEvent();
        public UnityEvent onAdClick = new UnityEvent();
        public IntStringUnityEvent onShowFail = new IntStringUnityEvent();
        public UnityEvent onSkippedVideo = new UnityEvent();

        LGAbsRewardVideoAd _rewardVideoAd;
        bool _isLoaded;
        bool _isReady;

        void Awake()
        {
            _rewardVideoAd = LGSDKAd.MediationAdService.CreateRewardVideoAd();
            _rewardVideoAd.OnAdVideoDidSkip = () => { onSkippedVideo?.Invoke(); };
            _rewardVideoAd.OnRewardAdLoaded = () => { onRewardAdLoaded?.Invoke(); };
            // Clearing _isLoaded here lets the next LoadAd send a new request; readiness is set by
            // the VideoAdCached listener when onRewardAdCached is invoked right after.
            _rewardVideoAd.OnRewardAdCached = () => { _isLoaded = false; onRewardAdCached?.Invoke(); };
            // A failed load clears the pending flag so a later LoadAd can retry, but leaves
            // _isReady as it was.
            _rewardVideoAd.OnLoadError = (i, s) => { _isLoaded = false; onLoadError?.Invoke(i, s); };
            _rewardVideoAd.OnAdShow_Interaction = () => { onAdShow?.Invoke(); };
            _rewardVideoAd.OnAdClose_Interaction = () => { onAdClose?.Invoke(); };
            _rewardVideoAd.OnRewardAdVerify_Interaction = (b, f, arg3) => { onRewardAdVerify?.Invoke(b, f, arg3); };
            _rewardVideoAd.OnVideoError_Interaction = () => { onVideoError?.Invoke(); };
            _rewardVideoAd.OnVideoComplete_Interaction = () => { onVideoComplete?.Invoke(); };
            _rewardVideoAd.OnAdClick_Interaction = () => { onAdClick?.Invoke(); };
        }

        void OnEnable()
        {
            // The listener is added on enable and removed on disable, so an ad cached while the
            // component is disabled never marks it ready.
            onRewardAdCached.AddListener(VideoAdCached);
        }

        void OnDisable()
        {
            onRewardAdCached.RemoveListener(VideoAdCached);
        }

        public void LoadAd()
        {
            // While a request is out, a repeat call only shows a toast saying the ad is still
            // loading.
            if (_isLoaded == false)
            {
                var param = new LGRewardVideoAdRequestParams();
                param.expectedImageSize = new LGBaseAdRequestParams.ExpectedImageSize(expectedImageSize.x,
                    expectedImageSize.y);
                param.ios_AdId = iOSAdId;
                param.android_AdId = androidAdId;
                param.userID = userID;
                // The enum value is cast to int for the request; HORIZONTAL is the default.
                param.videoPlayOrientation = (int) orientation;
                param.rewardName = rewardName;
                param.rewardAmount = rewardAmount;
                param.mediaExtra = mediaExtra;
                _rewardVideoAd.LoadRewardAd(param);
                _isLoaded = true;
            }
            else
            {
                BridaRa.Toast.Show("广告资源加载中");
            }
        }

        public void ShowAdWithSenseInfo()
        {
            // The scene info from the Inspector is built first but is only used when an ad is
            // ready.
            var param = new LGShowAdParams()
            {
                CustomRitScenes = customRitScenes,
                RitScenesType = ritScenesType
            };
            if (IsReady())
            {
                _rewardVideoAd.ShowRewardAd(param);
                // A shown ad is used up: the next show loads a new one.
                _isReady = false;
            }
            else
            {
                LoadAd();
            }
        }

        public void ShowAd()
        {
            if (IsReady())
            {
                _rewardVideoAd.ShowRewardAd();
                _isReady = false;
            }
            else
            {
                // When no ad is ready this starts a load instead, and the caller must call ShowAd
                // again once the ad is cached.
                LoadAd();
            }
        }

        public bool IsReady()
        {
            return _isReady;
        }

        void OnDestroy()
        {
            _rewardVideoAd.Dispose();
        }

        void VideoAdCached()
        {
            _isReady = true;
        }

        /// <summary>
        /// Unity 无法序列化泛型类,所以将其特殊化为具体的类型
        /// </summary>
        [System.Serializable]
        public class IntStringUnityEvent : UnityEvent<int, string>
        {
        }

        /// <summary>
        /// Unity 无法序列化泛型类,所以将其特殊化为具体的类型
        /// </summary>
        [System.Serializable]
        public class BoolFloatStringUnityEvent : UnityEvent<bool, float, string>
        {
        }
    }
}
