/*
 * Throws a projectile along a gravity arc from its launch point to a target point, and resolves
 * the hit once it drops below the target's height. Shoot fixes the direction and initial vertical
 * speed from distance and speed. Update integrates that motion each frame, and a short sphere cast
 * decides whether it struck colliders or only the ground. UpdateSphereCastMask sets which layers
 * that cast may hit from the game's friendly, shoot-object and collectible settings.
 */
using UnityEngine;

namespace TDSTK
{
    public class ParabolaShootObject : ShootObjectBase
    {
		public float speed = 15;
		
		public float gravity = 9.8f;

		public float spread = 0;
		
		/// <summary>
		/// Unit vector from launch point to target, including any height difference.
		/// </summary>
		private Vector3 _direction;
		
		private float _verticalSpeed;

		protected LayerMask _hitMask;

		public override void Shoot(int srcLayer, float attackRange, Transform shootPoint, AttackInstance aInstance, AimInfo aimInfo = null)
		{
            base.Shoot(srcLayer, attackRange, shootPoint, aInstance, aimInfo);

            if (_aimMarker == null)
            {
                SetupTarget(shootPoint, attackRange, aimInfo);
            }

            _newPos = _initialPos;

            float dist = Vector3.Distance(_initialPos, _targetPos);
            _direction = (_targetPos - _initialPos).normalized;
            // Half the travel time, so the arc peaks midway: 30 units at speed 15 takes 2 s, time
            // is 1 s and the vertical speed starts at 9.8 with gravity 9.8.
            float time = dist / speed / 2;
            _verticalSpeed = gravity * time;

            // Built after the target because it reads _srcLayer, set by the base Shoot.
            UpdateSphereCastMask(!GameManager.ShootObjectHitFriendly(), !GameManager.ShootObjectHitShootObject(), !GameManager.ShootObjectHitCollectible());
        }

		public override bool UpdateAimMarkerTarget(AimMarker aimMarker, Transform shootPoint, float attackRange, AttackInstance aInstance, AimInfo aimInfo)
		{
			if (aimMarker == null)
			{
				return false;
			}

			SetupAttackInstance(aInstance);
            _aimMarker = aimMarker;
			SetupTarget(shootPoint, attackRange, aimInfo);

            UpdateAimMarkerTargetPosition(_targetPos);

            return true;
        }

		private void SetupTarget(Transform shootPoint, float attackRange, AimInfo aimInfo)
		{
            if (aimInfo != null)
            {
                if(aimInfo.TargetTransform != null)
                {
                    _targetUnit = aimInfo.Unit;
                }

                // Jitter on x and z only: with spread 1 each axis moves by up to 1 either way.
                _targetPos = aimInfo.HitPoint + new Vector3(UnityEngine.Random.value - 0.5f, 0, UnityEngine.Random.value - 0.5f) * (2 * spread);
            }
            else
            {
				// Without aim data the target is attackRange ahead of the shoot point, or of the
				// object if no shoot point is given, along the flattened forward.
				Vector3 pos = shootPoint != null ? shootPoint.position : cachedTransform.position;
				Vector3 fwd = cachedTransform.forward;
				fwd.y = 0;
                _targetPos = pos + fwd.normalized * attackRange;
            }
        }

        protected void UpdateSphereCastMask(bool ignoreFriendly, bool ignoreShootObject, bool ignoreCollectible)
        {
            int ignoreMask = 0;
            ignoreMask |= 1 << TDS.GetLayerTrigger();

            if (ignoreFriendly)
            {
                // Shots skip colliders on the shooter's own layer.
                ignoreMask |= 1 << _srcLayer;
            }

            if (ignoreShootObject)
            {
                ignoreMask |= 1 << TDS.GetLayerShootObject();
            }

            if (ignoreCollectible)
            {
                ignoreMask |= 1 << TDS.GetLayerCollectible();
            }

            // Inverting the ignore bits lets the cast hit every other layer, so turning on a new
            // ignore flag only narrows what counts.
            _hitMask = ~ignoreMask;
        }

        public override bool IsRequireAiming()
        {
            return false;
        }

        public override bool IsRandCursorForRecoil()
        {
            return true;
        }

        private void Update()
        {
            if (state != State.Shot) return;

            float deltaTime = Time.deltaTime;

            // Gravity is applied before the step, so the first frame already rises slightly less
            // than the initial vertical speed implies.
            _verticalSpeed -= gravity * deltaTime;
            Vector3 velocity = _direction * (speed * deltaTime);
            velocity.y += _verticalSpeed * deltaTime;
            _newPos += velocity;
            
            Vector3 curPos = cachedTransform.position;
            Quaternion newRot = Quaternion.LookRotation(_newPos - curPos);
            cachedTransform.rotation = newRot;

            cachedTransform.position = _newPos;

            if (Time.time - _shootTime > maxLifeTime)
            {
                ShowHitEffect();
            }
            else if (_newPos.y - _targetPos.y < 0)
            {
                // Cast length equals hitRadius, so only colliders at the landing spot count; the
                // shooter's own collider is skipped.
                int hitCount = Physics.SphereCastNonAlloc(cachedTransform.position, hitRadius, cachedTransform.forward, RaycastTestHits, hitRadius, _hitMask);
                if (hitCount > 0)
                {
                    bool hitSomething = false;
                    for (int i = 0; i < hitCount; i++)
                    {
                        RaycastHit castHit = RaycastTestHits[i];
                        if (castHit.collider != null)
                        {
                            Collider col = castHit.collider;
                            if (col == attInstance.GetSourceUnitCollider())
                            {
                                continue;
                            }
                            state = State.Shot;
                            hitSomething |= OnHitSomething(col); //only show one hit effect, if at least one has hit something
                        }
                    }
                    if (hitCount > 0 && hitSomething)
                    {
                        ShowHitEffect();
                    }
                }
                else if (OnHitSomething(null))
                {
                    ShowHitEffect();
                }
            }

        }

    }
}
