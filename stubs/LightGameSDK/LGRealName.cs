// Stand-in for the ByteDance light-game SDK real-name and anti-addiction service (ByteDance.Union).
using System;

namespace ByteDance.Union
{
	public class LGAntiAddictionResult
	{
		public bool AutoPopup;
	}

	public class LGAbsRealName
	{
		public static Action<LGAntiAddictionResult> GlobalAntiAddictionCallback;
		public static Action<bool, object> GlobalRealNameSuccessCallback;
		public static Action<int, string> GlobalRealNameFailCallback;

		// Answers on a later frame: the device is real-named and its user is not a teenager.
		public void CheckDeviceRealName(Action<bool, bool> onSuccess, Action<int, string> onFail) =>
			LGSDKRunner.Later(() => onSuccess?.Invoke(true, false));
	}
}
