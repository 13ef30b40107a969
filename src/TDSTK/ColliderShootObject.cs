/*
 * Gives a projectile a trigger sphere collider and a rigidbody, so hits come from Unity trigger
 * events instead of casts. Init builds the collider once and Shoot re-enables it for each shot.
 * OnTriggerEnter routes every overlap through OnHitSomething. HitDelayDestroy and DisableCollider
 * switch the collider off so no more triggers arrive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TDSTK
{
    public class ColliderShootObject : ProjectileShootObject
    {
        protected Collider _collider;

        protected override void Init()
        {
            if (isInited) return;
            base.Init();

			InitCollider();
        }

        private void InitCollider()
        {
			// Existing components are reused. The radius follows hitRadius, and the Rigidbody is
			// needed because Unity raises trigger events only when one of the pair has one.
			// Gravity off and FreezeAll keep physics from moving the object, leaving movement to
			// the projectile code.
			SphereCollider sphereCollider = base.gameObject.GetComponent<SphereCollider>();
			if (!sphereCollider)
			{
				sphereCollider = cachedGameObject.AddComponent<SphereCollider>();
			}

			sphereCollider.radius = hitRadius;
			sphereCollider.isTrigger = true;

			_collider = sphereCollider;

			Rigidbody rb = base.gameObject.GetComponent<Rigidbody>();
			if (!rb)
			{
				rb = cachedGameObject.AddComponent<Rigidbody>();
			}

			rb.useGravity = false;

			rb.constraints = RigidbodyConstraints.FreezeAll;
		}

		public override void Shoot(int srcLayer, float attackRange, Transform shootPoint, AttackInstance aInstance, AimInfo aimInfo = null)
		{
			base.Shoot(srcLayer, attackRange, shootPoint, aInstance, aimInfo);

			if (_collider)
			{
				_collider.enabled = true;
			}
		}

		protected void OnTriggerEnter(Collider col)
		{
			if (OnHitSomething(col))
			{
				ShowHitEffect();
			}
		}

        //Ignore the collider from being registered as hitting
        public override void IgnoreCollider(Collider col)
        {
            if (!_collider || !col) return;

            // Disabled colliders are skipped; this object's collider is switched on before the
            // pair is excluded with Physics.IgnoreCollision.
            if (!col.enabled) return;

            _collider.enabled = true;
            Physics.IgnoreCollision(col, _collider);
        }

		protected override void HitDelayDestroy()
		{
			// Turned off first so no trigger fires while the base delay runs.
			if (_collider != null)
			{
				_collider.enabled = false;
			}

			base.HitDelayDestroy();
		}

		public override Collider GetCollider()
        {
			return _collider;
        }

		public override void DisableCollider(float duration = 0.05f)
		{
			StartCoroutine(DisableColliderCoroutine(duration));
		}

		/// <summary>
		/// With no collider the coroutine ends at once; otherwise the collider is off for duration
		/// seconds, then back on.
		/// </summary>
		private IEnumerator DisableColliderCoroutine(float duration)
		{
			if (_collider)
			{
				_collider.enabled = false;
				yield return new WaitForSeconds(duration);
				_collider.enabled = true;
			}
		}

	}
}
