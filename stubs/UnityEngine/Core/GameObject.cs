// Stand-in for Unity's UnityEngine.GameObject (components, active state, layer, tag; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true, keep, template;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			comps.Add(new Transform { go = this });
			template = Engine.loading > 0;
			if (!template) Engine.roots.Add(this);
		}

		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which rejects a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform => (Transform)comps[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy
		{
			get
			{
				Transform p = transform.parent;
				return active && !destroyed && (p == null ? !template : p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			Component c = Add(t);
			Engine.Refresh(this);
			return c;
		}

		// Attaches a new component without running messages; fresh ones also get required components and defaults.
		internal Component Add(Type t, bool fresh = true)
		{
			if (fresh)
				foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
					if (GetComponent(r.type) == null) Add(r.type);
			if (typeof(Transform).IsAssignableFrom(t))
			{
				if (transform.GetType() != t) transform.MoveTo((Transform)Serial.New(t));
				return transform;
			}
			var c = (Component)Serial.New(t);
			c.go = this;
			comps.Add(c);
			if (fresh) Serial.Defaults(c, null, this, 0);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in comps) if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type t)
		{
			foreach (var c in comps) if (t.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			var a = GetComponentsInChildren<T>();
			return a.Length > 0 ? a[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(this, l, includeInactive);
			return l.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> l, bool all)
		{
			if (!all && !g.active) return;
			foreach (var c in g.comps) if (c is T t) l.Add(t);
			foreach (var k in g.transform.kids) Collect(k.gameObject, l, all);
		}

		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (var c in comps) if (c is T t) l.Add(t);
			return l.ToArray();
		}

		// Calls the named method (any access, base classes included) on every component; no receiver is fine.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in comps.ToArray()) Engine.Call(c, methodName, value);
		}

		/// <summary>
		/// A name containing '/' is matched literally against one object's name here, unlike Unity,
		/// which treats it as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var r in Engine.roots.ToArray())
			{
				GameObject g = FindIn(r, name);
				if (g != null) return g;
			}
			return null;
		}

		static GameObject FindIn(GameObject g, string name)
		{
			if (!g.active || g.destroyed) return null;
			if (g.name == name) return g;
			foreach (var k in g.transform.kids)
			{
				GameObject f = FindIn(k.gameObject, name);
				if (f != null) return f;
			}
			return null;
		}
	}
}
