/*
 * Resolves a shot at the aimed point with no travel: one frame after Shoot the object jumps to
 * AimInfo.HitPoint and applies the hit to the aimed collider. Without aim data nothing further
 * happens after the base Shoot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TDSTK
{
	public class PointShootObject : ShootObjectBase
	{
		public override void Shoot(int srcLayer, float attackRange, Transform shootPoint, AttackInstance aInstance, AimInfo aimInfo = null)
		{
			base.Shoot(srcLayer, attackRange, shootPoint, aInstance, aimInfo);

			if (_aimMarker == null)
			{
				SetupTarget(aimInfo);
			}

			if (aimInfo != null)
			{
				StartCoroutine(PointHit(aimInfo));
			}
		}

		public override bool UpdateAimMarkerTarget(AimMarker aimMarker, Transform shootPoint, float attackRange, AttackInstance aInstance, AimInfo aimInfo)
		{
			if (aimMarker == null)
			{
				return false;
			}

			SetupAttackInstance(aInstance);
			_aimMarker = aimMarker;
			SetupTarget(aimInfo);

			UpdateAimMarkerTargetPosition(_targetPos);
			return true;
        }

		private void SetupTarget(AimInfo aimInfo)
		{
			if (aimInfo == null) return;

			_targetPos = aimInfo.HitPoint;
		}

		System.Collections.IEnumerator PointHit(AimInfo aimInfo)
		{
			// Waits one frame after Shoot before placing the object and resolving the hit.
			yield return null;

			cachedTransform.position = aimInfo.HitPoint;

			if (OnHitSomething(aimInfo.Collider))
			{
				ShowHitEffect();
			}
		}

		public override void ShowHitEffect()
		{
			CameraShake();			
			// The feedback plays 0.2 units above the impact point, then the object goes straight
			// back to ObjectPoolManager.
			PlayHitFeedbacks(cachedTransform.position + new Vector3(0, 0.2f, 0));			
			ObjectPoolManager.Unspawn(cachedGameObject);
		}

		public override bool IsRequireAiming()
        {
			return true;
        }

		public override bool IsRandCursorForRecoil()
		{
			return true;
        }
	}
}
