// Stand-in for Unity's Collider, SphereCollider, CapsuleCollider and Rigidbody (shapes from the transform; a body only drifts by its velocity).
namespace UnityEngine
{
	public class Collider : Component
	{
		static Collider() { Engine.FixedStep += Physics.Step; }

		public bool enabled = true;
		public bool isTrigger;

		// As in Unity, a deactivated collider loses its IgnoreCollision pairs.
		void OnDisable() => Physics.ignoredPairs.RemoveWhere(p => p.Item1 == this || p.Item2 == this);

		// Closest point of the solid shape to p in world space (p itself when inside).
		internal virtual Vector3 Closest(Vector3 p) => transform.position;

		// Radius of a sphere round the world centre that holds the shape.
		internal virtual float Extent => 0f;

		// World length of a local axis of this collider's transform.
		internal float Scale(Vector3 axis) => (transform.TransformPoint(axis) - transform.position).magnitude;

		internal float MaxScale => Mathf.Max(Scale(Vector3.right), Mathf.Max(Scale(Vector3.up), Scale(Vector3.forward)));

		internal Rigidbody Body
		{
			get
			{
				for (Transform t = transform; t; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb) return rb;
				}
				return null;
			}
		}

		// Closest point on segment a-b inflated by radius r.
		internal static Vector3 Capsule(Vector3 a, Vector3 b, float r, Vector3 p)
		{
			Vector3 ab = b - a;
			float len = Vector3.Dot(ab, ab);
			Vector3 q = len > 0 ? a + ab * Mathf.Clamp(Vector3.Dot(p - a, ab) / len, 0f, 1f) : a;
			Vector3 d = p - q;
			float m = d.magnitude;
			return m <= r ? p : q + d * (r / m);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = transform.position;
			return Capsule(c, c, Extent, p);
		}

		internal override float Extent => radius * MaxScale;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;

		internal override Vector3 Closest(Vector3 p)
		{
			float r = radius * MaxScale;
			Vector3 c = transform.position;
			Vector3 dir = (transform.TransformPoint(Vector3.up) - c).normalized * Mathf.Max(Extent - r, 0f);
			return Capsule(c - dir, c + dir, r, p);
		}

		internal override float Extent => Mathf.Max(height * 0.5f * Scale(Vector3.up), radius * MaxScale);
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public enum ForceMode { Force = 0, Impulse = 1 }

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - explosionPosition;
			float k = explosionRadius > 0 ? Mathf.Max(1f - d.magnitude / explosionRadius, 0f) : 1f;
			AddForce((d.normalized + Vector3.up * upwardsModifier).normalized * (explosionForce * k), mode);
		}

		// No gravity or contacts: the body drifts by its velocity, which dies away.
		void FixedUpdate()
		{
			if (constraints == RigidbodyConstraints.FreezeAll || velocity.magnitude < 0.001f) return;
			transform.position += velocity * Time.fixedDeltaTime;
			velocity = velocity * 0.9f;
		}
	}
}
