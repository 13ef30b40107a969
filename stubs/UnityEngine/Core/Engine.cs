// The engine's player loop for the stand-in: frames, messages, coroutines, deferred destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Component> live = new List<Component>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly List<Coroutine> cos = new List<Coroutine>();
		static readonly Dictionary<(Type, string), (MethodInfo mi, int n)> msgs = new Dictionary<(Type, string), (MethodInfo, int)>();
		internal static int hold, loading;
		internal static AsyncOperation pendingScene;
		internal static string sceneName = "";

		public static event Action FixedStep;
		public static Func<string, bool> SceneBuilder;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		static bool quit;

		public static void Reset(string persistentDataPath)
		{
			hold = loading = 0;
			foreach (var r in roots.ToArray()) Kill(r);
			roots.Clear(); live.Clear(); doomed.Clear(); cos.Clear();
			pendingScene = null;
			sceneName = "";
			quit = false;
			Time.Reset();
			Input.Reset();
			Resources.cache.Clear();
			Random.rng = new System.Random();
			Application.persistentDataPath = persistentDataPath;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Directory.CreateDirectory(persistentDataPath);
			PlayerPrefs.prefs = null;
		}

		public static void Step()
		{
			Time.Advance();
			live.RemoveAll(c => c.destroyed);
			Component[] snap = live.ToArray();
			foreach (var c in snap)
				if (Runs(c) && !c.started) { c.started = true; Call(c, "Start"); }
			if (Time.deltaTime > 0)
			{
				// FixedUpdate and FixedStep run at most once per Step, and only when deltaTime is
				// above zero, unlike Unity, which runs them zero or more times per frame on its
				// own fixed timestep.
				foreach (var c in snap) if (Runs(c) && c.started) Call(c, "FixedUpdate");
				FixedStep?.Invoke();
			}
			foreach (var c in snap) if (Runs(c) && c.started) Call(c, "Update");
			foreach (var co in cos.ToArray())
				if (!co.done && (co.owner.destroyed || co.owner.coGen != co.gen)) co.done = true;
				else if (!co.done && Ready(co)) Resume(co);
			cos.RemoveAll(co => co.done);
			foreach (var c in live.ToArray()) if (Runs(c) && c.started) Call(c, "LateUpdate");
			while (doomed.Count > 0)
			{
				Object[] d = doomed.ToArray();
				doomed.Clear();
				foreach (var o in d) Kill(o);
			}
			AsyncOperation op = pendingScene;
			if (op != null && op.allowSceneActivation)
			{
				pendingScene = null;
				foreach (var r in roots.ToArray()) if (!r.keep) Kill(r);
				sceneName = op.scene;
				if (SceneBuilder == null || !SceneBuilder(op.scene)) Debug.LogError("Scene '" + op.scene + "' couldn't be loaded.");
				op.isDone = true;
			}
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / Time.unscaledDeltaTime - 1e-3); n > 0; n--) Step();
		}

		// Components on active objects; with includeInactive also those whose object was active once and is hidden now.
		public static IEnumerable<T> FindAll<T>(bool includeInactive = false) where T : Component
		{
			foreach (var c in live.ToArray())
				if (c is T t && !c.destroyed && (includeInactive || c.go.activeInHierarchy)) yield return t;
		}

		// The scene's root objects, in hierarchy order.
		public static GameObject[] Roots => roots.ToArray();

		public static void RunStartupMethods(params Assembly[] asms)
		{
			foreach (var a in asms)
				foreach (var t in a.GetTypes())
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) m.Invoke(null, null);
		}

		public static void Quit()
		{
			if (quit) return;
			quit = true;
			foreach (var c in live.ToArray()) if (!c.destroyed) Call(c, "OnApplicationQuit");
		}

		static bool Runs(Component c) => !c.destroyed && c.onEnabled;

		// Brings a subtree's components in line with its active state: Awake, OnEnable, OnDisable, coroutine stop.
		internal static void Refresh(GameObject go)
		{
			if (hold > 0 || go.destroyed) return;
			foreach (var c in go.comps.ToArray()) Sync(c);
			foreach (var k in go.transform.kids.ToArray()) Refresh(k.gameObject);
		}

		internal static void Sync(Component c)
		{
			if (hold > 0 || c.destroyed || c is Transform) return;
			bool act = c.go.activeInHierarchy;
			if (act && !c.awoken)
			{
				c.awoken = true;
				live.Add(c);
				Call(c, "Awake");
				act = c.go.activeInHierarchy;
			}
			bool on = act && !c.destroyed && (!(c is Behaviour b) || b.enabled);
			if (on != c.onEnabled)
			{
				c.onEnabled = on;
				Call(c, on ? "OnEnable" : "OnDisable");
			}
			if (!act && c is MonoBehaviour mb) mb.coGen++;
		}

		internal static void Kill(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (var c in go.comps.ToArray()) KillPart(c);
				foreach (var k in go.transform.kids.ToArray()) Kill(k.gameObject);
				Transform t = go.transform;
				if (t.p != null) t.p.kids.Remove(t);
				else roots.Remove(go);
				go.destroyed = t.destroyed = true;
			}
			else if (o is Component c) KillPart(c);
			else o.destroyed = true;
		}

		static void KillPart(Component c)
		{
			if (c.destroyed || c is Transform) return;
			if (c.onEnabled)
			{
				c.onEnabled = false;
				Call(c, "OnDisable");
			}
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour mb) mb.coGen++;
			c.go.comps.Remove(c);
		}

		// Calls a message method found through the base-class chain (any access, most-derived wins); logs what it throws.
		internal static void Call(Component c, string name, object arg = null)
		{
			Type t = c.GetType();
			if (!msgs.TryGetValue((t, name), out var m))
			{
				for (Type k = t; k != null && m.mi == null; k = k.BaseType)
					foreach (var mi in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = (mi, mi.GetParameters().Length); break; }
				msgs[(t, name)] = m;
			}
			if (m.mi == null) return;
			try { m.mi.Invoke(c, m.n == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.go.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, gen = mb.coGen, routine = routine };
			Resume(co);
			if (!co.done) cos.Add(co);
			return co;
		}

		/// <summary>
		/// Any other yielded value, such as a nested coroutine, an IEnumerator, WaitForEndOfFrame
		/// or WaitForFixedUpdate, only waits until a later Step here, unlike Unity, which waits for
		/// the nested routine to finish or for the named point in the frame.
		/// </summary>
		static bool Ready(Coroutine co) => Time.frameCount > co.frame && co.wait switch
		{
			WaitForSeconds _ => Time.t >= co.until - 1e-6,
			AsyncOperation op => op.isDone,
			_ => true
		};

		static void Resume(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
				co.wait = co.routine.Current;
				co.frame = Time.frameCount;
				if (co.wait is WaitForSeconds w) co.until = Time.t + w.seconds;
			}
			catch (Exception e)
			{
				co.done = true;
				Debug.LogException(e);
			}
		}
	}
}
