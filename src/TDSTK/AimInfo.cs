/*
 * Holds a shot's aim in one of three forms: a unit fills all four members, a point fills only
 * HitPoint, and a raycast hit fills its point and collider, plus a target when it has a collider.
 */
using UnityEngine;

namespace TDSTK
{
	// Where a shot is aimed: a unit, a point, or a raycast hit.
	public class AimInfo
	{
		public Unit Unit { get; private set; }
		public Transform TargetTransform { get; private set; }
		public Vector3 HitPoint { get; private set; }
		public Collider Collider { get; private set; }

		public AimInfo(Unit target)
		{
			Unit = target;
			TargetTransform = target.cachedTransform;
			HitPoint = TargetTransform.position;
			Collider = target.GetComponent<Collider>();
		}

		public AimInfo(Vector3 point) { HitPoint = point; }

		public AimInfo(RaycastHit hit)
		{
			HitPoint = hit.point;
			Collider = hit.collider;
			if (Collider == null) return;
			Unit = TDSUtility.GetUnitOfParentTransform(Collider.transform);
			// The collider's own transform serves when no Unit is found for it.
			TargetTransform = Unit ? Unit.cachedTransform : Collider.transform;
		}
	}
}
