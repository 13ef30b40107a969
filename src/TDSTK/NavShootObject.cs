/*
 * Launches a projectile that first flies straight, then after delayTracking hands movement to a
 * NavMeshAgent that chases a unit over the navmesh. Update picks the phase from time since the
 * shot. Past maxLifeTime it calls ShowHitEffect, before delayTracking UpdateBeforeTracking moves
 * the transform directly, and afterwards UpdateTracking drives the agent and checks for touching
 * colliders every hitInterval. _isTracking is set in Shoot and, once cleared, stays off for that
 * shot, with the agent halted.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace TDSTK
{
	[RequireComponent(typeof(NavMeshAgent))]
	public class NavShootObject : ProjectileShootObject
	{
		/// <summary>
		/// Replaces the curve-driven speed once tracking starts, and becomes the agent's speed.
		/// </summary>
		public float trackingSpeed = 10f;
		public float trackingDuration = 1000f;
		public bool trackingOtherTarget = true;
		/// <summary>
		/// Seconds of straight flight before the agent takes over; at 0 the UpdateNavAgent(0) call
		/// in Shoot already sets a destination.
		/// </summary>
		public float delayTracking = 0;

		[SerializeField] public LayerMask ignoreHitMask = 0;

		public bool continuousEffect = true;
		public float hitInterval = 0.2f;
		private float _lastHitTime = 0f;

		private NavMeshAgent _agent;

		/// <summary>
		/// Set only in Shoot; cleared in UpdateNavAgent when tracking ends, after which every later
		/// call returns early.
		/// </summary>
		private bool _isTracking = false;
		
		public override void Shoot(int srcLayer, float attackRange, Transform shootPoint, AttackInstance aInstance, AimInfo aimInfo = null)
		{
			base.Shoot(srcLayer, attackRange, shootPoint, aInstance, aimInfo);
			_lastHitTime = 0f;
			_isTracking = true;

			if (_aimMarker == null)
			{
				SetupTarget(aimInfo, attackRange);
			}

			CalculateParabolaPercent();
			UpdateCurrentSpeed();
			SetupForParabola();

			_currentVelocity = cachedTransform.forward * (_currentSpeed * Time.deltaTime);

			// With delayTracking above 0 this returns at once, since useTime 0 is below the delay.
			UpdateNavAgent(0);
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

				_targetPos = aimInfo.HitPoint + new Vector3(UnityEngine.Random.value - 0.5f, 0, UnityEngine.Random.value - 0.5f) * (2 * spread);
			}
			else
			{
				Vector3 fwd = attInstance.srcUnit.transform.forward;
				fwd.y = 0;
				fwd.Normalize();

				_targetPos = _initialPos + (fwd * attackRange);
			}
		}

		private void Awake()
		{
			_agent = this.GetComponent<NavMeshAgent>();

			if (_agent != null)
			{
				// Zero speed keeps the agent from moving the object before tracking begins.
				_agent.speed = 0;
			}
		}

		private void Update()
		{
			if (state != State.Shot) return;

			float useTime = Time.time - _shootTime;
			if (useTime > maxLifeTime)
			{
				ShowHitEffect();
			}
			else if (useTime < delayTracking)
			{
				UpdateCurrentSpeed();
				UpdateBeforeTracking();
			}
			else
			{
				_currentSpeed = trackingSpeed;
				UpdateTracking(useTime);
			}
		}

		private void UpdateBeforeTracking()
		{
			float travelDistance = GetTravelDistancePerFrame();
			_travelledDistance += travelDistance;

			Vector3 fwd = cachedTransform.forward;
			fwd.y = 0;
			fwd.Normalize();
			// Straight phase: flattened forward times this frame's distance; any climb comes only
			// from the vertical offset curve.
			_currentVelocity = fwd * travelDistance;

			Vector3 curPos = cachedTransform.position;

			if (useVerticalOffsetCurve)
			{
				float t = Time.time - _shootTime;
				float v = verticalOffsetCurve.Evaluate(t / GetVerticalOffsetCurveDuration()) * GetVerticalOffsetValue();
				_currentVelocity.y += v;

				_newPos = curPos;
				// Height is rebuilt from the launch height before adding the vertical offset.
				_newPos.y = _initialPos.y;
				_newPos += _currentVelocity;
			}
			else
			{
				_newPos = cachedTransform.position + _currentVelocity;
			}

			cachedTransform.position = _newPos;
		}

		private void UpdateTracking(float useTime)
		{
			UpdateNavAgent(useTime);

			if (Time.time - _lastHitTime > hitInterval)
			{
				// Cast length equals hitRadius, so only colliders touching the projectile count,
				// on the single layer chosen by UpdateSphereCastMask.
				int hitCount = Physics.SphereCastNonAlloc(cachedTransform.position, hitRadius, cachedTransform.forward, RaycastTestHits, hitRadius, _hitMask);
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

						if (continuousEffect) state = State.Shot;  //prevent self-destruct on hit (can't rely on base handling of self-destroy after hit since it will stop the beam)

						// Only the first non-source collider is handled before the loop exits. The
						// timer moves only when one is found, so with nothing nearby the check
						// repeats every frame.
						_lastHitTime = Time.time;

						break;
					}
				}
				if (hitCount > 0 && hitSomething)
				{
					ShowHitEffect();
				}
			}
		}

		private void UpdateNavAgent(float useTime)
		{
			if (_agent == null || !_isTracking || useTime < delayTracking) return;

			bool isStopTracking = (useTime > trackingDuration);

			if (_targetUnit != null)
			{
				if (isStopTracking)
				{
					_isTracking = false;
				}
				else if (_targetUnit.IsDestroyed())
				{
					if (trackingOtherTarget)
					{
						// If the source's GetUnitPlayer() is set, the replacement is the nearest
						// hostile within effectiveRange. Otherwise it is the main player, provided
						// one exists and is not the destroyed target.
						if (attInstance.srcUnit.GetUnitPlayer()) //is unit
						{
							Unit unit = UnitTracker.GetNearestHostileUnit(cachedTransform.position, effectiveRange);
							if (unit)
							{
								_targetUnit = unit;
							}
							else
							{
								_isTracking = false;
							}
						}
						else //is player
						{
							UnitPlayer player = GameManager.GetMainPlayer();
							if (player != null && player != _targetUnit)
							{
								_targetUnit = player;
							}
							else
							{
								_isTracking = false;
							}
						}
					}
					else
					{
						_isTracking = false;
					}
				}

				if (_isTracking)
				{
					_targetPos = _targetUnit.cachedTransform.position;
				}
			}
			else
			{
				// With no unit, a target is looked up on the same side rule while the tracking
				// window is open and trackingOtherTarget is set.
				if (!isStopTracking && trackingOtherTarget)
				{
					if (attInstance.srcUnit.GetUnitPlayer()) //is unit
					{
						Unit unit = UnitTracker.GetNearestHostileUnit(cachedTransform.position, effectiveRange);
						if (unit)
						{
							_targetUnit = unit;
							_targetPos = _targetUnit.cachedTransform.position;
						}
					}
					else //is player
					{
						UnitPlayer player = GameManager.GetMainPlayer();
						if (player != null && player != _targetUnit)
						{
							_targetUnit = player;
							_targetPos = _targetUnit.cachedTransform.position;
						}
					}
				}
			}

			if (_isTracking)
			{
				// Speed and destination are refreshed each call; with no unit the destination
				// stays at the last _targetPos.
				_agent.speed = _currentSpeed;
				_agent.SetDestination(_targetPos);
			}
			else
			{
				StopNavAgent();
			}

		}

		protected override void UpdateSphereCastMask(bool ignoreFriendly, bool ignoreShootObject, bool ignoreCollectible)
		{
			// The three flags are not read; the mask holds one layer bit, e.g. layer 8 gives 256.
			if (attInstance.srcUnit.GetUnitPlayer()) //is unit
			{
				_hitMask = (1 << TDS.GetLayerAIUnit()); 
			}
			else //unit is player
			{
				_hitMask = (1 << TDS.GetLayerPlayer());
			}
		}

		protected override void HitCollider(Collider col)
		{
			base.HitCollider(col);

			if (col.gameObject.layer != TDS.GetLayerShootObject()) return;

			//if to hit a shootObject, then also destroy/deflect/reflect it (if possible)
			ShootObjectBase so = col.gameObject.GetComponent<ShootObjectBase>();
			if (so)
			{
				so.ShowHitEffect();
			}
		}

		/// <summary>
		/// Zero speed, zero velocity and a destination at its own position make the agent stop in
		/// place.
		/// </summary>
		private void StopNavAgent()
		{
			if (_agent != null)
			{
				_agent.speed = 0;
				_agent.velocity = Vector3.zero;
				_agent.SetDestination(cachedTransform.position);
			}
		}

		private void OnDrawGizmos()
		{
			Vector3 pos = this.transform.position;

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
