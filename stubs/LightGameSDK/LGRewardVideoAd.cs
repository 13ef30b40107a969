// Stand-in for the ByteDance light-game SDK reward video ad (ByteDance.Union): loads, caches and plays on later frames.
using System;

namespace ByteDance.Union
{
	public enum ORIENTATION { HORIZONTAL }

	public enum LGRitScenesType { CUSTOMIZE_SCENES }

	public static class LGSDKAd
	{
		public static LGMediationAdService MediationAdService { get; } = new LGMediationAdService();
	}

	public class LGMediationAdService
	{
		public LGAbsRewardVideoAd CreateRewardVideoAd() => new LGAbsRewardVideoAd();
	}

	public class LGBaseAdRequestParams
	{
		public class ExpectedImageSize
		{
			public ExpectedImageSize(int width, int height) { }
		}

		public static class VideoPlayOrientation
		{
			public const int IMPL_FULL_SCREEN_LANDSCAPE = 0;
		}
	}

	public class LGRewardVideoAdRequestParams : LGBaseAdRequestParams
	{
		public ExpectedImageSize expectedImageSize;
		public string ios_AdId, android_AdId, userID, rewardName, mediaExtra;
		public int videoPlayOrientation, rewardAmount;
	}

	public class LGShowAdParams
	{
		public string CustomRitScenes;
		public LGRitScenesType RitScenesType;
	}

	public class LGAbsRewardVideoAd : IDisposable
	{
		public Action OnRewardAdLoaded, OnRewardAdCached, OnAdVideoDidSkip, OnAdShow_Interaction, OnAdClose_Interaction,
			OnVideoError_Interaction, OnVideoComplete_Interaction, OnAdClick_Interaction;
		public Action<int, string> OnLoadError;
		public Action<bool, float, string> OnRewardAdVerify_Interaction;

		LGRewardVideoAdRequestParams _request;
		bool _cached, _disposed;

		// Loaded on the next frame, cached on the one after.
		public void LoadRewardAd(LGRewardVideoAdRequestParams request)
		{
			_request = request;
			Later(() =>
			{
				OnRewardAdLoaded?.Invoke();
				Later(() =>
				{
					_cached = true;
					OnRewardAdCached?.Invoke();
				});
			});
		}

		public void ShowRewardAd() => ShowRewardAd(null);

		// The ad plays out on a later frame; each callback is read when it fires, since callers set them after Show.
		public void ShowRewardAd(LGShowAdParams showParams)
		{
			if (!_cached)
			{
				return;
			}
			_cached = false;
			Later(() =>
			{
				OnAdShow_Interaction?.Invoke();
				OnVideoComplete_Interaction?.Invoke();
				Action<bool, float, string> verify = OnRewardAdVerify_Interaction;
				verify?.Invoke(true, _request.rewardAmount, _request.rewardName);
				OnAdClose_Interaction?.Invoke();
			});
		}

		public void Dispose() => _disposed = true;

		void Later(Action action) => LGSDKRunner.Later(() =>
		{
			if (!_disposed)
			{
				action();
			}
		});
	}
}
