/*
 * Draws an instant beam forward from the shoot point and, while the object is in the Shot state,
 * re-aims it every frame and applies repeated hits. Shoot and UpdateAimMarkerTarget both call
 * SetupTarget to sphere-cast for the beam's end point. Shoot pushes that end point into the
 * LineRenderer and/or Beam, then hands the object to ObjectPoolManager.Unspawn with beamDuration.
 * Update recasts each frame and rewrites both renderers. It also stores the two ends for split
 * shots and hits either everything along the beam (shootThrough) or only the first blocker, which
 * may also reflect it.
 */
using UnityEngine;

namespace TDSTK
{
	public class BeamShootObject : ShootThroughShootObject
	{
		public LineRenderer line;
		public Beam beam;
		/// <summary>
		/// Used twice in Shoot: as the Beam.Begin duration and as the value passed to Unspawn with
		/// the object.
		/// </summary>
		public float beamDuration = 0.2f;
		/// <summary>
		/// When true, Update puts state back to Shot after hits so the beam keeps running instead
		/// of ending on its first hit.
		/// </summary>
		public bool continuousEffect = true;
		/// <summary>
		/// Minimum seconds between damage passes in Update; with 0.2, a beam alive for one second
		/// hits roughly five times.
		/// </summary>
		public float hitInterval = 0.2f;

		/// <summary>
		/// Cleared in Shoot, so the first Update passes the interval check as soon as Time.time
		/// exceeds hitInterval.
		/// </summary>
		private float _lastHitTime = 0f;

		/// <summary>
		/// World-space beam ends from the most recent Update; GetSplitShootObjectPosition reads the
		/// tail.
		/// </summary>
		private Vector3 _headWorldPos;		private Vector3 _tailWorldPos;
		
		public override void Shoot(int srcLayer, float attackRange, Transform shootPoint, AttackInstance aInstance, AimInfo aimInfo = null)
		{
			base.Shoot(srcLayer, attackRange, shootPoint, aInstance, aimInfo);
			// Objects go back through ObjectPoolManager and can be shot again, so the hit timer is
			// cleared per shot.
			_lastHitTime = 0f;

			// When an aim marker is set, UpdateAimMarkerTarget has already computed _targetPos, so
			// it is not recomputed here.
			if (_aimMarker == null)
			{
				SetupTarget(attackRange);
			}

			if (line != null || beam != null)
			{
				Vector3[] lineStartEndPos = new Vector3[2];
				// Transforming the local origin gives the object's own world position, the start
				// of the beam.
				lineStartEndPos[0] = cachedTransform.TransformPoint(Vector3.zero);
				lineStartEndPos[1] = _targetPos;

				if (line != null)
				{
					line.useWorldSpace = true;
					line.SetPositions(lineStartEndPos);
				}

				if (beam != null)
				{
					beam.Begin(beamDuration, lineStartEndPos[0], lineStartEndPos[1]);
				}
			}

			ObjectPoolManager.Unspawn(cachedGameObject, beamDuration);
		}

		public override bool UpdateAimMarkerTarget(AimMarker aimMarker, Transform shootPoint, float attackRange, AttackInstance aInstance, AimInfo aimInfo)
		{
			if (aimMarker == null)
			{
				return false;
			}

			// Aim preview path: binds the attack instance and marker, computes the end point, and
			// moves the marker there; it returns true for any non-null marker.
			SetupAttackInstance(aInstance);
			_aimMarker = aimMarker;
			SetupTarget(attackRange);

			UpdateAimMarkerTargetPosition(_targetPos);
			return true;
		}

		private void SetupTarget(float attackRange)
		{
			// Starts at full attackRange and shortens to the distance to the first hit point: with
			// attackRange 20 and a hit 8 units away, the end becomes local (0, 0, 8).
			float travelledDist = attackRange;

			RaycastHit hit;
			// Without shootThrough only blockingMask is cast, and only when it differs from
			// DefaultBlockingMask; with shootThrough, hit and blocking layers together stop the
			// beam.
			if (!shootThrough)
			{
				if (blockingMask != DefaultBlockingMask)
				{
					LayerMask mask = blockingMask;
					if (Physics.SphereCast(cachedTransform.position, hitRadius, cachedTransform.forward, out hit, attackRange, mask))
					{
						travelledDist = Vector3.Distance(cachedTransform.position, hit.point);
					}
				}
			}
			else
			{
				LayerMask mask = _hitMask;
				mask |= blockingMask;

				if (Physics.SphereCast(cachedTransform.position, hitRadius, cachedTransform.forward, out hit, travelledDist, mask))
				{
					travelledDist = Vector3.Distance(cachedTransform.position, hit.point);
				}
			}

			_targetPos = cachedTransform.TransformPoint(new Vector3(0, 0, travelledDist));
		}

		private void Update()
		{
			if (state != State.Shot) return;

			// Each frame starts from effectiveRange rather than the attackRange given to Shoot.
			float useDist = effectiveRange;

			RaycastHit hit = new RaycastHit();
			bool hasBlock = false;

			// Without shootThrough the first hit or blocker ends the beam and becomes the hit
			// target; with shootThrough only blocking layers shorten it.
			if (!shootThrough)
			{
				LayerMask mask = _hitMask;
				mask |= blockingMask;
				hasBlock = Physics.SphereCast(cachedTransform.position, hitRadius, cachedTransform.forward, out hit, useDist, mask);
				if (hasBlock)
				{
					useDist = Vector3.Distance(cachedTransform.position, hit.point);
				}
			}
			else if (blockingMask != DefaultBlockingMask)
			{
				LayerMask mask = blockingMask;
				hasBlock = Physics.SphereCast(cachedTransform.position, hitRadius, cachedTransform.forward, out hit, useDist, mask);
				if (hasBlock)
				{
					useDist = Vector3.Distance(cachedTransform.position, hit.point);
				}
			}

			Vector3[] lineStartEndPos = new Vector3[2];
			lineStartEndPos[0] = cachedTransform.TransformPoint(Vector3.zero);
			lineStartEndPos[1] = cachedTransform.TransformPoint(new Vector3(0, 0, useDist));

			_headWorldPos = lineStartEndPos[0];
			_tailWorldPos = lineStartEndPos[1];

			if (line != null)
			{
				line.useWorldSpace = true;
				line.SetPositions(lineStartEndPos);
			}

			if (beam != null)
			{
				beam.SetHeadPosition(lineStartEndPos[0]);
				beam.SetTailPosition(lineStartEndPos[1]);
			}

			if (shootThrough)
			{
				if (Time.time - _lastHitTime > hitInterval)
				{
					_lastHitTime = Time.time;

					// Collects every hit-mask collider along the current beam length into the
					// shared RaycastTestHits buffer; the source unit's own collider is skipped.
					int hitCount = Physics.SphereCastNonAlloc(cachedTransform.position, hitRadius, cachedTransform.forward, RaycastTestHits, useDist, _hitMask);
					bool hitSomething = false;
					for (int i = 0; i < hitCount; i++)
					{
						RaycastHit castHit = RaycastTestHits[i];
						if(castHit.collider != null)
						{
							Collider col = castHit.collider;
							if (col == attInstance.GetSourceUnitCollider())
							{
								continue;
							}
							state = State.Shot;

							hitSomething |= OnHitSomething(col); //only show one hit effect, if at least one has hit something

							if (continuousEffect) state = State.Shot;  //prevent self-destruct on hit (can't rely on base handling of self-destroy after hit since it will stop the beam)

						}
					}
					if (hitCount > 0 && hitSomething)
					{
						// Called at most once per pass, and only if OnHitSomething reported true
						// for some collider.
						ShowHitEffect();
                    }
				}
			}
			else if (hasBlock)
			{
				// A single blocker is hit on the interval, but the reflection check runs every
				// frame it is in the way.
				if (hit.collider != null)
				{
					if (Time.time - _lastHitTime > hitInterval)
					{
						if (OnHitSomething(hit.collider))
						{
							ShowHitEffect();
						}

						_lastHitTime = Time.time;
					}

					if (CanReflect())
					{
						if (IsCanReflectCollider(hit.collider))
						{
							Reflect(hit.collider, hit.point, cachedTransform.forward, hit.normal);
						}
					}

					if(continuousEffect) state = State.Shot;  //prevent self-destruct on hit (can't rely on base handling of self-destroy after hit since it will stop the beam)
				}
			}
		}

		protected override void HitCollider(Collider col)
		{
			base.HitCollider(col);

			// Returns unless the struck object sits on the shoot-object layer; only then does it
			// look for a ShootObjectBase and call that object's ShowHitEffect.
			if (col.gameObject.layer != TDS.GetLayerShootObject()) return;

			//if to hit a shootObject, then also destroy/deflect/reflect it (if possible)
			ShootObjectBase so = col.gameObject.GetComponent<ShootObjectBase>();
			if (so)
			{
				so.ShowHitEffect();
			}
		}

		/// <summary>
		/// Because this override is empty, the ShowHitEffect calls in Update produce nothing for
		/// the beam itself.
		/// </summary>
		public override void ShowHitEffect()
		{
			//don't play hit effect here
		}


		protected override Vector3 GetSplitShootObjectPosition()
		{
			// Holds the tail from the last Update, or the zero vector if Update has not run since
			// the object was created.
			return _tailWorldPos;
		}



	}
}
