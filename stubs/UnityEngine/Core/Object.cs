// Stand-in for Unity's UnityEngine.Object: Unity-null, Instantiate (deep clone with remapping), deferred Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, true, false, default, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
			(T)Clone(original, parent, worldPositionStays, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			(T)Clone(original, null, false, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
			(T)Clone(original, parent, false, true, position, rotation);

		public static void Destroy(Object obj)
		{
			// Only the form without a delay exists here; Unity also offers Destroy with a delay in
			// seconds.
			if (obj) Engine.doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}

		static Object Clone(Object o, Transform parent, bool stays, bool pose, Vector3 pos, Quaternion rot)
		{
			if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject src = o as GameObject ?? (o as Component)?.gameObject;
			if (src == null)
			{
				var copy = (Object)Serial.New(o.GetType());
				Serial.CopyFields(o, copy, map);
				copy.name = o.name + "(Clone)";
				return copy;
			}
			GameObject root;
			Engine.hold++;
			try
			{
				root = Tree(src, map);
				foreach (var kv in map) if (kv.Key is Component) Serial.CopyFields(kv.Key, kv.Value, map);
				root.name = src.name + "(Clone)";
				Transform t = root.transform, st = src.transform;
				if (parent != null) t.SetParent(parent, false);
				if (pose) { t.position = pos; t.rotation = rot; }
				else if (parent == null || stays) { t.position = st.position; t.rotation = st.rotation; }
			}
			finally { Engine.hold--; }
			Engine.Refresh(root);
			return o is Component c ? map[c] : root;
		}

		static GameObject Tree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { active = src.active, layer = src.layer, tag = src.tag };
			map[src] = go;
			foreach (var c in src.comps) map[c] = c is Transform ? go.Add(c.GetType()) : go.Add(c.GetType(), false);
			foreach (var k in src.transform.kids) Tree(k.gameObject, map).transform.Attach(go.transform);
			return go;
		}
	}
}
