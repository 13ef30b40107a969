// Stand-in for Unity's UnityEngine.Resources: views (prefabs) and assets read from <Engine.ResourcesPath>/<path>.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		internal static Object Load(string path, Type t)
		{
			if (!cache.TryGetValue(path, out Object o))
			{
				string file = Path.Combine(Engine.ResourcesPath, path + ".json");
				if (!File.Exists(file)) return null;
				o = new Loader(path).Build(File.ReadAllText(file), t);
			}
			if (o is GameObject g && typeof(Component).IsAssignableFrom(t)) return g.GetComponent(t);
			return t.IsInstanceOfType(o) ? o : null;
		}
	}

	// Builds one resource: a view as an inactive template (no messages run), or an asset with its fields filled.
	internal sealed class Loader
	{
		readonly string path;
		GameObject root;
		readonly List<(Component, JsonElement)> comps = new List<(Component, JsonElement)>();
		internal readonly HashSet<(object, string)> nulls = new HashSet<(object, string)>();

		internal Loader(string path) { this.path = path; }

		internal Object Build(string text, Type t)
		{
			using var doc = JsonDocument.Parse(text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
			JsonElement j = doc.RootElement;
			Engine.loading++;
			try
			{
				if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || j.TryGetProperty("components", out _))
				{
					root = Node(j, null);
					foreach (var (c, cj) in comps) Fill(c, cj);
					foreach (var (c, _) in comps) Serial.Defaults(c, this, c.gameObject, 0);
					return root;
				}
				if (t.IsAbstract) return null;
				var a = (Object)Serial.New(t);
				a.name = Path.GetFileName(path);
				Resources.cache[path] = a;
				Fill(a, j);
				Serial.Defaults(a, this, null, 0);
				return a;
			}
			finally { Engine.loading--; }
		}

		GameObject Node(JsonElement j, Transform parent)
		{
			var g = new GameObject(Str(j, "name") ?? (parent == null ? Path.GetFileName(path) : "GameObject"));
			if (parent == null) Resources.cache[path] = g;
			else g.transform.Attach(parent);
			if (j.TryGetProperty("active", out var v)) g.active = v.GetBoolean();
			if (j.TryGetProperty("layer", out v)) g.layer = v.GetInt32();
			if (j.TryGetProperty("tag", out v)) g.tag = v.GetString();
			if (j.TryGetProperty("position", out v)) g.transform.localPosition = (Vector3)Value(v, typeof(Vector3), null);
			if (j.TryGetProperty("rotation", out v)) g.transform.localRotation = Quaternion.Euler((Vector3)Value(v, typeof(Vector3), null));
			if (j.TryGetProperty("scale", out v)) g.transform.localScale = (Vector3)Value(v, typeof(Vector3), null);
			if (j.TryGetProperty("components", out v))
				foreach (var p in v.EnumerateObject())
				{
					Type t = Serial.FindType(p.Name, typeof(Component));
					if (t == null)
					{
						Debug.LogError(path + ": unknown component type " + p.Name);
						continue;
					}
					Component c = g.GetComponent(t);
					if (c == null || c.GetType() != t) c = g.Add(t);
					comps.Add((c, p.Value));
				}
			if (j.TryGetProperty("children", out v))
				foreach (var k in v.EnumerateArray()) Node(k, g.transform);
			return g;
		}

		static string Str(JsonElement j, string key) => j.TryGetProperty(key, out var v) ? v.GetString() : null;

		// Sets fields (any access) or else public settable properties from a JSON object.
		void Fill(object o, JsonElement j)
		{
			Type t = o.GetType();
			foreach (var p in j.EnumerateObject())
			{
				if (p.Name == "$type") continue;
				FieldInfo f = Array.Find(Serial.Fields(t), x => x.Name == p.Name);
				if (f != null)
				{
					if (p.Value.ValueKind == JsonValueKind.Null) nulls.Add((o, f.Name));
					f.SetValue(o, Value(p.Value, f.FieldType, f.GetValue(o)));
					continue;
				}
				PropertyInfo pi = Array.Find(t.GetProperties(BindingFlags.Instance | BindingFlags.Public), x => x.Name == p.Name && x.SetMethod?.IsPublic == true);
				if (pi != null) pi.SetValue(o, Value(p.Value, pi.PropertyType, null));
				else Debug.LogWarning(path + ": " + t.Name + " has no field or property " + p.Name);
			}
		}

		object Value(JsonElement e, Type t, object cur)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Null:
					return t.IsValueType ? cur : null;
				case JsonValueKind.String when typeof(Object).IsAssignableFrom(t):
					return Ref(e.GetString(), t);
				case JsonValueKind.Array when typeof(UnityEventBase).IsAssignableFrom(t):
					return Event(e, (UnityEventBase)(cur ?? Serial.New(t)));
			}
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, e.GetInt64()) : Enum.Parse(t, e.GetString(), true);
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
			if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t);
			if (e.ValueKind == JsonValueKind.Array)
			{
				if (t.IsArray || Serial.IsList(t))
				{
					Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
					var l = new List<object>();
					foreach (var x in e.EnumerateArray()) l.Add(Value(x, et, null));
					if (!t.IsArray)
					{
						var list = (IList)Serial.New(t);
						foreach (var x in l) list.Add(x);
						return list;
					}
					var arr = Array.CreateInstance(et, l.Count);
					for (int i = 0; i < l.Count; i++) arr.SetValue(l[i], i);
					return arr;
				}
				if (t == typeof(Quaternion) && e.GetArrayLength() == 3) return Quaternion.Euler((Vector3)Value(e, typeof(Vector3), null));
				if (t.IsValueType)
				{
					object s = t == typeof(Color) ? Color.white : Serial.New(t);
					FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					int i = 0;
					foreach (var x in e.EnumerateArray())
						if (i < fs.Length) fs[i].SetValue(s, Value(x, fs[i++].FieldType, null));
					return s;
				}
			}
			if (e.ValueKind == JsonValueKind.Number && t.IsValueType)
			{
				MethodInfo m = t.GetMethod("op_Implicit", new[] { typeof(int) });
				if (m != null) return m.Invoke(null, new object[] { e.GetInt32() });
			}
			if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$type", out var tn))
			{
				t = Serial.FindType(tn.GetString(), t) ?? t;
				cur = t.IsInstanceOfType(cur) ? cur : null;
			}
			if (e.ValueKind == JsonValueKind.Object && !t.IsAbstract)
			{
				object o = cur ?? Serial.New(t);
				Fill(o, e);
				return o;
			}
			Debug.LogWarning(path + ": cannot read " + e.GetRawText() + " as " + t.Name);
			return cur;
		}

		// "#child/path" = inside this view ("#" = its root); "@Some/Path" = another resource.
		Object Ref(string s, Type t)
		{
			Object r = null;
			if (s.StartsWith("#") && root != null)
			{
				string p = s.Substring(1).Trim('/');
				Transform tr = p.Length == 0 ? root.transform : root.transform.Find(p);
				if (tr != null) r = Pick(tr.gameObject, t);
			}
			else if (s.StartsWith("@"))
			{
				string p = s.Substring(1);
				if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				{
					if (Resources.Load(p, typeof(GameObject)) is GameObject g) r = Pick(g, t);
				}
				else
				{
					r = Resources.Load(p, t);
					// When no file exists for a non-abstract asset type, a blank instance named
					// after the path is returned instead of null, unlike Unity, where such a
					// reference would stay unset.
					if (r == null && !t.IsAbstract && !File.Exists(Path.Combine(Engine.ResourcesPath, p + ".json")))
					{
						r = (Object)Serial.New(t);
						r.name = Path.GetFileName(p);
					}
				}
			}
			if (r == null) Debug.LogWarning(path + ": cannot resolve " + s + " as " + t.Name);
			return r;
		}

		static Object Pick(GameObject g, Type t) => t == typeof(GameObject) || t == typeof(Object) ? g : g.GetComponent(t);

		// [{ "target": "#path", "type": "ComponentType" | "GameObject", "method": "Name", "arg": optional }]
		UnityEventBase Event(JsonElement e, UnityEventBase ev)
		{
			foreach (var c in e.EnumerateArray())
			{
				string tn = Str(c, "type") ?? "GameObject";
				Type ct = tn == "GameObject" ? typeof(GameObject) : Serial.FindType(tn, typeof(Component));
				var pc = new PersistentCall { method = Str(c, "method"), target = Ref(Str(c, "target") ?? "#", ct ?? typeof(GameObject)) };
				if (c.TryGetProperty("arg", out var a))
				{
					pc.hasArg = true;
					MethodInfo m = pc.target ? PersistentCall.Find(pc.target.GetType(), pc.method, 1) : null;
					if (m != null) pc.arg = Value(a, m.GetParameters()[0].ParameterType, null);
					else Debug.LogWarning(path + ": no method " + pc.method + "(1 argument) on " + tn);
				}
				ev.calls.Add(pc);
			}
			return ev;
		}

		// A blank stand-in for a reference the data leaves unset (its own references stay unset).
		internal Object Placeholder(Type t, string name, GameObject owner, int depth)
		{
			// Unity leaves an unassigned object reference null, while this loader fills it with a
			// new blank object or child GameObject.
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				var g = new GameObject(name);
				if (owner != null) g.transform.Attach(owner.transform);
				return t == typeof(GameObject) ? g : g.Add(t);
			}
			var o = (Object)Serial.New(t);
			o.name = name;
			Serial.Defaults(o, null, null, depth + 1);
			return o;
		}
	}
}
