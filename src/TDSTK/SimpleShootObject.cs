/*
 * Flies a projectile along its horizontal forward direction, advancing by speed times frame time
 * each Update. A sphere cast against the hit mask shortens any step that would pass an obstacle.
 * Shoot picks the target point, then derives the parabola percent, the speed and the arc values
 * from it in that order, since each reads the one before. Height comes from the vertical offset
 * curve relative to launch height, and flight ends through ShowHitEffect on lifetime or on passing
 * the effective range.
 */
using UnityEngine;

namespace TDSTK{
	//used for ShootObject that travels along its forward direction, including aoe and shoot through (eg: bullet)
	public class SimpleShootObject : ColliderShootObject{
		//whether this projectile have a lingering effect upon hitting a target for a extended duration. used for flame propection object
		//if true, each hit will apply the damage and force after some delay, whereas for false, only one instance of damage and force are applied
		public bool continuousEffect=false;
		public float hitInterval = 0.2f;

		protected float _lastHitTime = 0;
		
		protected bool _isHited;
		
		public override void Shoot(int srcLayer, float attackRange, Transform shootPoint, AttackInstance aInstance, AimInfo aimInfo=null){
			base.Shoot(srcLayer, attackRange, shootPoint, aInstance, aimInfo);
			_lastHitTime = 0;
			
            // With an aim marker attached, UpdateAimMarkerTarget has already set the target, so it
            // is not re-rolled here.
            if(_aimMarker == null){
                SetupTarget(aimInfo);
			}

            CalculateParabolaPercent();
            UpdateCurrentSpeed();

            SetupForParabola();
			
			Vector3 firstVelocity = cachedTransform.forward;

			_currentVelocity = firstVelocity * _currentSpeed * Time.deltaTime;
		}

        public override bool UpdateAimMarkerTarget(AimMarker aimMarker, Transform shootPoint, float attackRange, AttackInstance aInstance, AimInfo aimInfo)
        {
			if(aimMarker == null) { return false; }
			SetupAttackInstance(aInstance);
			this._aimMarker = aimMarker;

            SetupTarget(aimInfo);

			var srcPos = cachedTransform.position;
			var forward = cachedTransform.forward;

            // The marker sits along the current facing at the target's distance, so a target 10
            // units off to the side still shows 10 units straight ahead.
            UpdateAimMarkerTargetPosition(srcPos + forward * (_targetPos - srcPos).magnitude);
            return true;
        }

        private void SetupTarget(AimInfo aimInfo){
            if (aimInfo != null){
                if (aimInfo.TargetTransform != null)
                    _targetUnit = aimInfo.Unit;
                // Each Random.value minus 0.5 lies in [-0.5, 0.5], so multiplying by 2*spread
                // scatters the point by up to ±spread on x and z; spread 1 gives ±1.
                _targetPos = aimInfo.HitPoint + new Vector3(Random.value - 0.5f, 0f, Random.value - 0.5f) * (2f * spread);
			}
            else{
                _targetPos = _initialPos + this.cachedTransform.forward * effectiveRange;
			}
        }

        // Update is called once per frame
		void Update(){
			if(state != State.Shot) return;
            UpdateCurrentSpeed();
            float sphereCastDistance = GetTravelDistancePerFrame();

            // check ray hit something
            if (Physics.SphereCast(cachedTransform.position, hitRadius, cachedTransform.forward, out RaycastHit raycastHit, sphereCastDistance, _hitMask))
			{
				//shorten the travel distance on hit
				sphereCastDistance = Mathf.Min(sphereCastDistance , Vector3.Distance(cachedTransform.position, raycastHit.point));
            }
            _travelledDistance += sphereCastDistance;
			
            // Direction is flattened so that travelled distance counts horizontal movement only.
            Vector3 commonVelocity = cachedTransform.forward;
            commonVelocity.y = 0;
            commonVelocity.Normalize();

            _currentVelocity = commonVelocity * sphereCastDistance;

            Vector3 currentPos = cachedTransform.position;
            if (useVerticalOffsetCurve){
				float gapTime = Time.time - _shootTime;
				float y = verticalOffsetCurve.Evaluate(gapTime / GetVerticalOffsetCurveDuration()) * GetVerticalOffsetValue();
                
				_currentVelocity.y += y;
				
				_newPos = currentPos;
				// Height is reset to launch height before the curve offset is added, so the offset
				// is an absolute height above launch, not an accumulating climb.
				_newPos.y = _initialPos.y;

                _newPos += _currentVelocity;
			} else{
                _newPos = currentPos + _currentVelocity;
            }

			// Facing follows the step including its vertical part, so the projectile pitches along
			// the arc.
			if(!_currentVelocity.Equals(Vector3.zero)){
				Quaternion rotation = Quaternion.LookRotation(_newPos - currentPos);
				cachedTransform.rotation = rotation;
			}
			
			cachedTransform.position = _newPos;
			
			// Stamping the hit time here makes OnTriggerStay wait hitInterval before the next
			// damage tick.
			if(continuousEffect && _isHited){
				_lastHitTime = Time.time;
				_isHited = false;
			}
			
            // if max life time is exceed, destroy self
            if (Time.time - _shootTime > maxLifeTime){
	            ShowHitEffect();
			}
            else if(_travelledDistance > effectiveRange && OnHitSomething(null))
            {
	            ShowHitEffect();
            }
        }

		protected override void HitCollider(Collider col){
			base.HitCollider(col);
			// The cast starts one fixed step back along forward, so it finds the surface just hit
			// again and gets its normal for the bounce.
			if (CanReflect() && IsCanReflectCollider(col) && Physics.SphereCast(cachedTransform.position - cachedTransform.forward * (_currentSpeed * Time.fixedDeltaTime), hitRadius, cachedTransform.forward, out var hitInfo)){
				Vector3 commonVelocity = cachedTransform.forward;
				commonVelocity.y = 0;
				commonVelocity.Normalize();
				Reflect(hitInfo.collider, hitInfo.point, commonVelocity, hitInfo.normal);
			}
		}
		protected void OnTriggerStay(Collider other){
			if (!continuousEffect) return;

			if (Time.time - _lastHitTime > hitInterval && OnHitSomething(other)){
				ShowHitEffect();
			}
		}

		protected override bool OnHitSomething(Collider col){
			_isHited = base.OnHitSomething(col);
			return _isHited;
		}


		private void OnDrawGizmos(){
			Vector3 lifeTimePos = transform.position;
			Gizmos.color = new Color(1, 1, 0);
			Gizmos.DrawWireSphere(lifeTimePos, System.Math.Max(hitRadius, 1));

			Gizmos.color = new Color(0, 1, 0);
			Gizmos.DrawWireSphere(_targetPos, 1);
			
            if (Application.isPlaying){
				if(attInstance != null && attInstance.aStats.aoeRadius > 0){
					Gizmos.color = new Color(1, 0, 0);
					Gizmos.DrawWireSphere(lifeTimePos, attInstance.aStats.aoeRadius);
				}
			}
		}
	}
}
