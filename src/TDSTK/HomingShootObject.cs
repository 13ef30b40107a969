/*
 * Flies a projectile that steers toward a target point which, for a limited time, follows a unit.
 * Shoot or UpdateAimMarkerTarget picks the first target from AimInfo or straight ahead. Each
 * Update refreshes speed and lets UpdateTargetPos follow, swap or drop the unit. It then blends
 * the per-frame velocity toward the target direction at turningSpeed. Reaching the target or
 * outliving maxLifeTime calls OnHitSomething(null).
 */
using System;
using UnityEngine;

namespace TDSTK
{
	public class HomingShootObject : ColliderShootObject
	{
		//for homing shoot object
		public float trackingDuration = 1f;
		/// <summary>
		/// When the tracked unit is destroyed, or no unit is set, the nearest hostile within
		/// effectiveRange is adopted while the tracking window is open.
		/// </summary>
		public bool trackingOtherTarget = true;
		public float turningSpeed = 1f;

		public override void Shoot(int srcLayer, float attackRange, Transform shootPoint, AttackInstance aInstance, AimInfo aimInfo = null)
		{
			base.Shoot(srcLayer, attackRange, shootPoint, aInstance, aimInfo);

			UpdateCurrentSpeed();

			if (_aimMarker == null)
			{
				SetupTarget(aimInfo, attackRange);
			}
			// The arc is scaled to the distance of the target just set, as the other projectiles do.
			CalculateParabolaPercent();
			SetupForParabola();
			
			// Seeds the velocity with one frame's displacement along the launch direction, so
			// steering starts from where the projectile faces.
			_currentVelocity = cachedTransform.forward * (_currentSpeed * Time.deltaTime);
		}

		public override bool UpdateAimMarkerTarget(AimMarker aimMarker, Transform shootPoint, float attackRange, AttackInstance aInstance, AimInfo aimInfo)
		{
			if (aimMarker == null)
			{
				return false;
			}

			SetupAttackInstance(aInstance);
			_aimMarker = aimMarker;
			SetupTarget(aimInfo, attackRange);

			// Returns true only when aimInfo is given; with a target unit the marker follows its
			// transform, otherwise it sits at the jittered point.
			if (aimInfo != null)
			{
				if (_targetUnit != null)
				{
					UpdateAimMarkerTargetTransform(aimInfo.TargetTransform, true);
				}
				else
				{
					UpdateAimMarkerTargetPosition(_targetPos);
				}
				return true;
			}
			return false;
		}

		private void SetupTarget(AimInfo aimInfo, float attackRange)
		{
			if (aimInfo != null)
			{
				if (aimInfo.TargetTransform != null)
				{
					_targetUnit = aimInfo.Unit;
				}

				// Jitter on x and z only: with spread 2 each axis shifts by up to 2 either way,
				// height unchanged.
				_targetPos = aimInfo.HitPoint + new Vector3(UnityEngine.Random.value - 0.5f, 0, UnityEngine.Random.value - 0.5f) * (2 * spread);
			}
			else
			{
				// With no aim data the target is attackRange ahead of the launch point along the
				// source unit's flattened forward.
				Vector3 fwd = attInstance.srcUnit.transform.forward;
				fwd.y = 0;
				fwd.Normalize();

				_targetPos = _initialPos + (fwd * attackRange);
			}
		}

		private void Update()
		{
			if (state != State.Shot) return;

			UpdateCurrentSpeed();
			float travelDistance = GetTravelDistancePerFrame();
			_travelledDistance += travelDistance;

			UpdateTargetPos();

			Vector3 curPos = cachedTransform.position;

			Vector3 targetDirWorld = _targetPos - curPos;
			targetDirWorld.Normalize();

			Vector3 targetVelocityWorld = targetDirWorld * travelDistance;

			if (useVerticalOffsetCurve)
			{
				float t = Time.time - _shootTime;							
				float v = verticalOffsetCurve.Evaluate(t / GetVerticalOffsetCurveDuration()) * GetVerticalOffsetValue();
				targetVelocityWorld.y += v;

				// Lerp factor deltaTime times turningSpeed: at 0.02 s and turningSpeed 1 the
				// velocity moves 2% toward the target each frame. Height is rebuilt from the
				// launch height plus the velocity's y, which carries the curve offset.
				_currentVelocity = Vector3.Lerp(_currentVelocity, targetVelocityWorld, Time.deltaTime * turningSpeed);

				_newPos = curPos;
				_newPos.y = _initialPos.y;
				_newPos += _currentVelocity;
			}
			else
			{
				_currentVelocity = Vector3.Lerp(_currentVelocity, targetVelocityWorld, Time.deltaTime * turningSpeed);
				_newPos = curPos + _currentVelocity;
			}

			Quaternion newRot = Quaternion.LookRotation(_newPos - curPos);
			cachedTransform.rotation = newRot;
			cachedTransform.position = _newPos;
						
			float distToTargetPos = Vector3.Distance(_targetPos, _newPos); 
			// At least 1 unit, so a hitRadius of 0.3 still arrives within 1.
			float arrivalRadius = Math.Max(hitRadius, 1f);

			if (distToTargetPos < arrivalRadius || (Time.time - _shootTime > maxLifeTime))
			{
				//not really needed either, except, to ensure it is destroyed even when the unit is out of the collider...
				if (OnHitSomething(null))
				{
					ShowHitEffect();
				}
			}

		}

		private void UpdateTargetPos()
		{
			// Tracking lasts trackingDuration seconds from the shot; after that the unit is
			// dropped.
			bool isStopTracking = (Time.time - _shootTime > trackingDuration);

			if (_targetUnit != null)
			{
				bool stop = false;

				if (isStopTracking)
				{
					stop = true;
				}
				else if (_targetUnit.IsDestroyed())
				{
					if (trackingOtherTarget)
					{
						Unit nearestUnit = UnitTracker.GetNearestHostileUnit(cachedTransform.position, effectiveRange);
						if (nearestUnit)
						{
							_targetUnit = nearestUnit;
						}
						else
						{
							stop = true;
						}
					}
					else
					{
						stop = true;
					}
				}

				if (stop)
				{
					// The unit is dropped and the target fixes _currentSpeed units ahead on the
					// flattened forward at launch height, e.g. 15 units at speed 15, so the
					// projectile runs on and arrives.
					_targetUnit = null;

					Vector3 fwd = cachedTransform.forward;
					fwd.y = 0;
					fwd.Normalize();
					fwd *= _currentSpeed;
					_targetPos = cachedTransform.position + fwd;
					_targetPos.y = _initialPos.y;
					return;
				}

				_targetPos = _targetUnit.cachedTransform.position;

			}
			else
			{
				if (!isStopTracking && trackingOtherTarget)
				{
					Unit nearestUnit = UnitTracker.GetNearestHostileUnit(cachedTransform.position, effectiveRange);
					if (nearestUnit)
					{
						_targetUnit = nearestUnit;
						_targetPos = _targetUnit.cachedTransform.position;
					}
				}
			}
		}

		public override bool IsRequireAiming()
		{
			return true;
		}



		protected override void UpdateCurrentSpeed()
		{
			if (useSpeedCurve)
			{
				float t = Time.time - _shootTime;
				// The curve is sampled by elapsed time over speedCurveDuration: 0.5 s into a 1 s
				// curve reads curve(0.5) times speed.
				float speedRate = speedCurve.Evaluate(t / speedCurveDuration);
				_currentSpeed = speedRate * speed;
			}
			else
			{
				_currentSpeed = speed;
			}
		}

        private void OnDrawGizmos()
        {
			Vector3 pos = this.transform.position;
			Gizmos.color = Color.magenta;
			Gizmos.DrawRay(pos, this.transform.forward);

			Gizmos.color = new Color(1f, 1f, 0.0f); //yellow (for the hitradius)
			Gizmos.DrawWireSphere(pos, Math.Max(hitRadius, 1f));
			Gizmos.DrawWireSphere(_targetPos, Math.Max(hitRadius, 1f));

			if (Application.isPlaying && attInstance != null && attInstance.aStats.aoeRadius > 0)
			{
				Gizmos.color = new Color(1f, 0.0f, 0.0f); //red (for the aoeradius)
				Gizmos.DrawWireSphere(pos, attInstance.aStats.aoeRadius);
			}
		}
    }
}
