// Stand-in for the ByteDance light-game SDK protocol and privacy windows (they only log what was asked).
using UnityEngine;

namespace ByteDance.Union
{
	public class Singeton<T> where T : new()
	{
		static T _instance;

		public static T Instance => _instance ??= new T();
	}
}

namespace ByteDance.Union.LGSDKDevKit
{
	public static class DevKitBaseService
	{
		public static void OpenUserProtocol() => Debug.Log("LGSDK: open user protocol");

		public static void OpenPrivacyProtocol() => Debug.Log("LGSDK: open privacy protocol");
	}
}

namespace ByteDance.Union.PersonalPrivacySetting
{
	public class LGPersonalPrivacySettingService
	{
		public void OpenPersonalPrivacySettingsWindow() => Debug.Log("LGSDK: open personal privacy settings window");
	}
}
