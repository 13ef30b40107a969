// Stand-in for Unity's UnityEngine.Events: UnityAction, UnityEvent with persistent (data-wired) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	// A call wired in data: target.method(arg) when hasArg, else target.method(the event's arguments).
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
		public bool hasArg;
		public object arg;

		internal static MethodInfo Find(Type t, string name, int n)
		{
			for (; t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length == n) return m;
			return null;
		}

		internal void Run(object[] args)
		{
			if (!target) return;
			MethodInfo m = Find(target.GetType(), method, hasArg ? 1 : args.Length) ?? Find(target.GetType(), method, 0);
			if (m == null)
			{
				Debug.LogWarning("No method " + method + " on " + target);
				return;
			}
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : hasArg ? new[] { arg } : args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		public List<PersistentCall> calls = new List<PersistentCall>();
		[NonSerialized] protected List<Delegate> listeners = new List<Delegate>();

		protected void Fire(object[] args)
		{
			foreach (var c in calls.ToArray()) c.Run(args);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);
		public void Invoke()
		{
			Fire(Array.Empty<object>());
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		/// <summary>
		/// Only AddListener is offered on this event and its two- and three-argument versions, and
		/// no event here has RemoveAllListeners, unlike Unity, whose events all offer
		/// RemoveListener and RemoveAllListeners.
		/// </summary>
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg0)
		{
			Fire(new object[] { arg0 });
			foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => listeners.Add(call);
		public void Invoke(T0 arg0, T1 arg1)
		{
			Fire(new object[] { arg0, arg1 });
			foreach (UnityAction<T0, T1> a in listeners.ToArray()) a(arg0, arg1);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) => listeners.Add(call);
		public void Invoke(T0 arg0, T1 arg1, T2 arg2)
		{
			Fire(new object[] { arg0, arg1, arg2 });
			foreach (UnityAction<T0, T1, T2> a in listeners.ToArray()) a(arg0, arg1, arg2);
		}
	}
}
