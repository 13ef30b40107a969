// Stand-in for the ByteDance light-game SDK core (ByteDance.Union): init answers on a later frame with made-up ids.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
	public static class LGSDKCore
	{
		public static void Init(Action<LGInitSuccessInfo> onSuccess, Action<int, string> onFail)
		{
			LGSDKRunner.Later(() =>
			{
				onSuccess?.Invoke(new LGInitSuccessInfo());
				// The real-name window of a signed-in adult reports back through the global callback.
				LGSDKRunner.Later(() => LGAbsRealName.GlobalRealNameSuccessCallback?.Invoke(true, null));
			});
		}
	}

	public class LGInitSuccessInfo
	{
		public string DeviceID { get; } = "device-0001";
		public string InstallID { get; } = "install-0001";
		public string SsID { get; } = "ss-0001";
		public string UserUniqueID { get; } = "user-0001";
	}

	public static class Log
	{
		public static void D(string message) => Debug.Log(message);
	}

	// Hidden object that runs SDK answers on a later frame than the call that asked for them.
	sealed class LGSDKRunner : MonoBehaviour
	{
		static LGSDKRunner _runner;
		static readonly List<(float due, Action action)> Pending = new List<(float, Action)>();

		internal static void Later(Action action)
		{
			if (!_runner)
			{
				Pending.Clear();
				var go = new GameObject("[LGSDK]");
				DontDestroyOnLoad(go);
				_runner = go.AddComponent<LGSDKRunner>();
			}
			Pending.Add((Time.unscaledTime, action));
		}

		void Update()
		{
			foreach (var item in Pending.ToArray())
			{
				if (Time.unscaledTime > item.due)
				{
					Pending.Remove(item);
					item.action();
				}
			}
		}
	}
}
