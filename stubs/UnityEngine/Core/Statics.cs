// Stand-in for Unity's UnityEngine.Time, Debug, Gizmos, Application, Screen, Input, KeyCode and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double t, ut;
		/// <summary>
		/// Frames here always last 0.02 s of real time, so deltaTime is 0.02 times timeScale; Unity
		/// measures each frame's actual duration.
		/// </summary>
		static float dt = 0.02f;
		public static float deltaTime => dt;
		public static float unscaledDeltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
		public static float time => (float)t;
		public static float unscaledTime => (float)ut;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			dt = 0.02f * timeScale;
			t += dt;
			ut += 0.02;
			frameCount++;
		}

		internal static void Reset()
		{
			t = ut = 0;
			dt = 0.02f;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static string dataPath => AppContext.BaseDirectory;
		public static bool isPlaying => true;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void Quit() => Engine.Quit();
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080; Unity reports the real window size.
		/// </summary>
		public static int width => 1920;
		public static int height => 1080;
	}

	public enum KeyCode
	{
		LeftShift = 304
	}

	public static class Input
	{
		static Vector3 mouse;
		static bool held, pressed, released;

		public static Vector3 mousePosition => mouse;
		/// <summary>
		/// Only button 0 is tracked; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
		public static bool GetMouseButtonUp(int button) => button == 0 && released;
		// No keyboard or wheel: the host and tests feed only the pointer.
		public static bool GetKey(KeyCode key) => false;
		public static float GetAxis(string axisName) => 0;
		public static float GetAxisRaw(string axisName) => 0;
		public static bool GetButton(string buttonName) => false;

		// Host/test side: presses and releases show as Down/Up during the next frame.
		public static void SetMouse(Vector3 pos, bool down)
		{
			mouse = pos;
			if (down && !held) pressed = true;
			if (!down && held) released = true;
			held = down;
		}

		internal static void EndFrame() => pressed = released = false;

		internal static void Reset()
		{
			mouse = Vector3.zero;
			held = pressed = released = false;
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs;
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						int i = line.IndexOf('=');
						if (i > 0) prefs[line.Substring(0, i)] = line.Substring(i + 1);
					}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) =>
			Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;

		/// <summary>
		/// Writes the whole file on every call; Unity keeps changes in memory until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Prefs[key] = value.ToString();
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (var kv in prefs) lines.Add(kv.Key + "=" + kv.Value);
			System.IO.File.WriteAllLines(File, lines);
		}
	}
}
