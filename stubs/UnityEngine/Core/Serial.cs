// Field reflection shared by Instantiate and Resources.Load (stand-in for Unity's serializer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serial
	{
		static readonly Assembly Own = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static Dictionary<string, List<Type>> types;
		static int asmCount;

		internal static FieldInfo[] Fields(Type t)
		{
			if (fields.TryGetValue(t, out var r)) return r;
			var l = new List<FieldInfo>();
			for (Type k = t; k != null; k = k.BaseType)
				l.AddRange(k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
			return fields[t] = l.ToArray();
		}

		// Unity's rule: public or [SerializeField], not [NonSerialized].
		internal static bool Saved(FieldInfo f) => !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

		internal static object New(Type t) =>
			t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

		internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		// A [Serializable] class of the game or a stand-in (not an engine object, not a System type).
		internal static bool Plain(Type t) =>
			t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
			&& !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

		// Instantiate's copy: stand-in fields all (but [NonSerialized]), game fields as Unity serializes them.
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(from.GetType()))
				if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.DeclaringType.Assembly == Own || Saved(f)) && Copy(f.GetValue(from), map, out object v))
					f.SetValue(to, v);
		}

		static bool Copy(object v, Dictionary<Object, Object> map, out object r)
		{
			r = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o)
			{
				if (map.TryGetValue(o, out Object m)) r = m;
				return true;
			}
			Type t = v.GetType();
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					Copy(a.GetValue(i), map, out object e);
					n.SetValue(e, i);
				}
				r = n;
				return true;
			}
			if (IsList(t))
			{
				var n = (IList)New(t);
				foreach (object x in (IList)v)
				{
					Copy(x, map, out object e);
					n.Add(e);
				}
				r = n;
				return true;
			}
			if (!Plain(t)) return false;
			r = New(t);
			CopyFields(v, r, map);
			return true;
		}

		// Unity never leaves serialized strings, lists, arrays or [Serializable] classes null; with a loader,
		// unset engine-object references get blank placeholders too (not [HideInInspector] ones: code sets those).
		internal static void Defaults(object o, Loader ld, GameObject owner, int depth)
		{
			// Nesting stops after depth 6 here, while Unity's serializer allows nesting up to
			// depth 10.
			if (depth > 6) return;
			foreach (var f in Fields(o.GetType()))
			{
				if (!Saved(f) || f.IsInitOnly) continue;
				Type t = f.FieldType;
				object v = f.GetValue(o);
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t) || Plain(t)) v = New(t);
					else if (ld != null && typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !ld.nulls.Contains((o, f.Name)) && !f.IsDefined(typeof(HideInInspector)))
						v = ld.Placeholder(t, f.Name, owner, depth);
					if (v != null) f.SetValue(o, v);
				}
				if (v != null && Plain(v.GetType())) Defaults(v, ld, owner, depth + 1);
				else if (v is IList l && !(v is Array && t.GetElementType().IsValueType))
					foreach (object e in l)
						if (e != null && Plain(e.GetType())) Defaults(e, ld, owner, depth + 1);
			}
		}

		// Resolves a simple or full type name to a loaded type assignable to baseType (game types win on clashes).
		internal static Type FindType(string name, Type baseType)
		{
			for (int tries = 0; tries < 2; tries++)
			{
				Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
				if (types == null || asms.Length != asmCount)
				{
					types = new Dictionary<string, List<Type>>();
					asmCount = asms.Length;
					foreach (var a in asms)
					{
						string an = a.GetName().Name;
						if (a.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard") continue;
						Type[] ts;
						try { ts = a.GetTypes(); }
						catch (ReflectionTypeLoadException e) { ts = e.Types; }
						foreach (var t in ts)
							if (t != null)
								foreach (string n in new[] { t.Name, t.FullName.Replace('+', '.') })
								{
									if (!types.TryGetValue(n, out var l)) types[n] = l = new List<Type>();
									l.Add(t);
								}
					}
				}
				Type best = null;
				if (types.TryGetValue(name, out var found))
					foreach (var t in found)
						if (baseType.IsAssignableFrom(t) && (best == null || best.Assembly == Own)) best = t;
				if (best != null) return best;
				try { Assembly.Load(new AssemblyName("Game")); } catch (Exception) { return null; }
			}
			return null;
		}
	}
}
