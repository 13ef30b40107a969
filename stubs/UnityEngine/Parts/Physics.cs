// Stand-in for Unity's Physics queries and trigger messages, Ray, RaycastHit, LayerMask and QueryTriggerInteraction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore }

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	[Serializable]
	public struct LayerMask
	{
		[SerializeField] int m_Mask;

		public static implicit operator int(LayerMask mask) => mask.m_Mask;
		public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~4;
		static readonly int[] ignoredLayers = new int[32];
		internal static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignoredPairs.Add((collider1, collider2));
			ignoredPairs.Add((collider2, collider1));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
			{
				ignoredLayers[layer1] |= 1 << layer2;
				ignoredLayers[layer2] |= 1 << layer1;
			}
			else
			{
				ignoredLayers[layer1] &= ~(1 << layer2);
				ignoredLayers[layer2] &= ~(1 << layer1);
			}
		}

		static List<Collider> Enabled(int mask, QueryTriggerInteraction q)
		{
			var list = new List<Collider>();
			foreach (Collider c in Engine.FindAll<Collider>())
			{
				if (c.enabled && (mask & 1 << c.gameObject.layer) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore)) list.Add(c);
			}
			return list;
		}

		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			int n = 0;
			foreach (Collider c in Enabled(layerMask, queryTriggerInteraction))
			{
				if (n == results.Length) break;
				if ((c.Closest(position) - position).magnitude <= radius) results[n++] = c;
			}
			return n;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			SphereCast(ray.origin, 0f, ray.direction, out hitInfo, maxDistance, layerMask);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Cast(origin, radius, direction, maxDistance, layerMask, null, out hitInfo) > 0;

		public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Cast(origin, radius, direction, maxDistance, layerMask, results, out _);

		// Sweeps a sphere (radius 0: a ray) against every collider; fills results if given, and gives the nearest hit.
		static int Cast(Vector3 o, float r, Vector3 d, float max, int mask, RaycastHit[] results, out RaycastHit nearest)
		{
			nearest = default;
			d = d.normalized;
			int n = 0;
			float best = Mathf.Infinity;
			foreach (Collider c in Enabled(mask, QueryTriggerInteraction.UseGlobal))
			{
				if (!Trace(c, o, d, r, max, out float t, out RaycastHit hit)) continue;
				if (results != null && n < results.Length) results[n] = hit;
				n++;
				if (t < best)
				{
					best = t;
					nearest = hit;
				}
			}
			return results != null ? Math.Min(n, results.Length) : n;
		}

		// Sphere tracing over the shape's exact distance; a shape the sphere already overlaps at the start is not hit, as in Unity.
		static bool Trace(Collider c, Vector3 o, Vector3 d, float r, float max, out float t, out RaycastHit hit)
		{
			hit = default;
			t = 0f;
			for (int i = 0; i < 64 && t <= max; i++)
			{
				Vector3 p = o + d * t, q = c.Closest(p);
				float gap = (p - q).magnitude - r;
				if (gap < 1e-3f)
				{
					if (i == 0) return false;
					Vector3 b = p - d * 0.01f;
					hit = new RaycastHit { collider = c, point = q, normal = (b - c.Closest(b)).normalized };
					return true;
				}
				if (Vector3.Dot(q - p, d) <= 0f) return false;
				t += gap;
			}
			return false;
		}

		// Alternating projections between two convex shapes meet when they overlap.
		static bool Overlap(Collider a, Collider b)
		{
			Vector3 p = a.Closest(b.transform.position);
			for (int i = 0; i < 8; i++)
			{
				Vector3 q = b.Closest(p);
				if ((q - p).magnitude < 1e-3f) return true;
				p = a.Closest(q);
			}
			return false;
		}

		// Once per fixed step: OnTriggerEnter on the first step two colliders overlap, OnTriggerStay after.
		internal static void Step()
		{
			var cols = Enabled(-1, QueryTriggerInteraction.UseGlobal);
			var bodies = new Rigidbody[cols.Count];
			var centres = new Vector3[cols.Count];
			var extents = new float[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				bodies[i] = cols[i].Body;
				centres[i] = cols[i].transform.position;
				extents[i] = cols[i].Extent;
			}
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// Two solid colliders on bodies also get trigger messages here, and two
					// triggers with no body at all still pair up; in Unity a trigger message needs
					// a rigidbody, and solid pairs get collision messages and a contact response,
					// which this stub lacks.
					if (!(a.isTrigger || b.isTrigger || bodies[i] || bodies[j]) || a.gameObject == b.gameObject || bodies[i] && bodies[i] == bodies[j]) continue;
					if ((ignoredLayers[a.gameObject.layer] & 1 << b.gameObject.layer) != 0 || ignoredPairs.Contains((a, b))) continue;
					if ((centres[i] - centres[j]).magnitude > extents[i] + extents[j] + 1e-3f || !Overlap(a, b)) continue;
					now.Add((a, b));
				}
			}
			foreach (var (a, b) in now)
			{
				if (!Live(a) || !Live(b)) continue;
				string m = touching.Contains((a, b)) || touching.Contains((b, a)) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(a, m, b);
				if (Live(a) && Live(b)) Send(b, m, a);
			}
			// Pairs that stop overlapping just drop out of this set, so no OnTriggerExit is sent,
			// unlike Unity.
			touching = now;
		}

		static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

		static void Send(Collider c, string message, Collider other)
		{
			c.gameObject.SendMessage(message, other);
			Rigidbody rb = c.Body;
			if (rb && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, other);
		}
	}
}
