// String-keyed event bus: listeners by key, each key holding one delegate type (0 to 3 arguments).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BridaRa
{
	public static class EventManager
	{
		/// <summary>
		/// One combined delegate per key; Remove drops the key when its last listener goes.
		/// </summary>
		private static readonly Dictionary<string, Delegate> _table = new Dictionary<string, Delegate>();

		private static void Add(string key, Delegate cb)
		{
			_table.TryGetValue(key, out Delegate d);
			// The first listener fixes the key's delegate type, so Action<int> and Action<float>
			// under one key clash and the second is refused.
			if (d != null && d.GetType() != cb.GetType())
			{
				Debug.LogError("EventManager: " + key + " listens with " + d.GetType() + ", not " + cb.GetType());
				return;
			}
			// Re-adding the same method on the same target is ignored.
			if (d != null && Array.IndexOf(d.GetInvocationList(), cb) >= 0) return;
			_table[key] = Delegate.Combine(d, cb);
		}

		private static void Remove(string key, Delegate cb)
		{
			// A remove with the wrong delegate type, or for an unknown key, does nothing and logs
			// nothing.
			if (!_table.TryGetValue(key, out Delegate d) || d.GetType() != cb.GetType()) return;
			d = Delegate.Remove(d, cb);
			if (d == null) _table.Remove(key);
			else _table[key] = d;
		}

		// Delegates are immutable, so a broadcast runs over the listeners present when it began.
		private static T Get<T>(string key) where T : Delegate
		{
			if (!_table.TryGetValue(key, out Delegate d)) return null;
			if (d is T t) return t;
			// A mismatch logs and yields null, so the broadcast reaches no one; T follows the
			// argument's static type, so Broadcast("k", 3L) does not reach Action<int> listeners.
			Debug.LogError("EventManager: " + key + " listens with " + d.GetType() + ", broadcast as " + typeof(T));
			return null;
		}

		public static void AddListener(string key, Action cb) { Add(key, cb); }
		public static void AddListener<T>(string key, Action<T> cb) { Add(key, cb); }
		public static void AddListener<T, U>(string key, Action<T, U> cb) { Add(key, cb); }
		public static void AddListener<T, U, V>(string key, Action<T, U, V> cb) { Add(key, cb); }

		public static void RemoveListener(string key, Action cb) { Remove(key, cb); }
		public static void RemoveListener<T>(string key, Action<T> cb) { Remove(key, cb); }
		public static void RemoveListener<T, U>(string key, Action<T, U> cb) { Remove(key, cb); }
		public static void RemoveListener<T, U, V>(string key, Action<T, U, V> cb) { Remove(key, cb); }

		/// <summary>
		/// With no listener for the key nothing happens; a listener that throws stops the ones
		/// after it.
		/// </summary>
		public static void Broadcast(string key) { Get<Action>(key)?.Invoke(); }
		public static void Broadcast<T>(string key, T a) { Get<Action<T>>(key)?.Invoke(a); }
		public static void Broadcast<T, U>(string key, T a, U b) { Get<Action<T, U>>(key)?.Invoke(a, b); }
		public static void Broadcast<T, U, V>(string key, T a, U b, V c) { Get<Action<T, U, V>>(key)?.Invoke(a, b, c); }
	}
}
