/*
 * Moves a projectile at a speed recomputed every frame while it is shot, optionally shaped by a
 * speed curve or by a parabola mode that fits a vertical offset curve to the distance to the
 * target. Shoot resets the travelled distance. Subclasses call CalculateParabolaPercent once
 * _targetPos is known, then UpdateCurrentSpeed and SetupForParabola, which both read the percent
 * it stores. A hit must pass the state, blocking-layer and friendliness checks before it counts,
 * and a shoot-through projectile goes back to the shot state after each hit until lifetime or
 * range runs out.
 */
using UnityEngine;

namespace TDSTK{
	public class ProjectileShootObject : ShootThroughShootObject{

		public float speed=15;
		public float spread=1;

		//whether to use speed over time
		public bool useSpeedCurve=false;
		public AnimationCurve speedCurve;
		public float speedCurveDuration=1f;
		
		//whether to have vertical offset during the travel, used to create a curve effect to the path of the projectile
		public bool useVerticalOffsetCurve=false;
		public AnimationCurve verticalOffsetCurve;
		public float verticalOffsetValue=1;
		public float verticalOffsetCurveDuration=1f;
		public bool isParabola;
		public bool isFixedParabolaHeight;
		protected float _parabolaPercent = 1;
		protected float _verticalOffsetCurveDurationForParabola;
		protected float _verticalOffsetValueForParabola;
		
		protected float _currentSpeed;
        protected Vector3 _currentVelocity;
		protected float _travelledDistance=0;

		
		//initiate the projectile
		protected override void Init(){
			if(isInited) return;  //ignore if already initiated, used for object pooling
			
			base.Init();
		}
		
		//shoot the projectile
		public override void Shoot(int srcLayer, float attackRange, Transform shootPoint, AttackInstance aInstance, AimInfo aimInfo=null){
			base.Shoot(srcLayer, attackRange, shootPoint, aInstance, aimInfo);
            SetupForParabola();
            _travelledDistance = 0;
		}


        protected virtual void UpdateCurrentSpeed() {
            // The speed curve applies only when parabola mode is not fully on. For example, speed
            // 15 with a curve value of 0.5 at elapsed/duration gives 7.5. In fixed-height parabola
            // mode, speed is scaled by the parabola percent instead.
            if ((!useVerticalOffsetCurve || !isParabola) && useSpeedCurve)
            {
                float gapTime = Time.time - _shootTime;
                _currentSpeed = speedCurve.Evaluate(gapTime / speedCurveDuration) * speed;
            }
            else if(isFixedParabolaHeight) {
                _currentSpeed = speed * _parabolaPercent;
            }
            else{
                _currentSpeed = speed;
			}
        }

        protected float GetVerticalOffsetCurveDuration()
        {
            if (!isParabola) return verticalOffsetCurveDuration;
            return _verticalOffsetCurveDurationForParabola;
        }
        protected float GetVerticalOffsetValue()
        {
            if (!isParabola) return verticalOffsetValue;
            return _verticalOffsetValueForParabola;
        }

        protected void CalculateParabolaPercent()
        {
            if (useVerticalOffsetCurve && isParabola)
            {
                // Percent is the target distance over the distance flown in one curve duration:
                // duration 1, speed 15 and a target 30 away give 2. The effective range is also
                // reset to that distance, so range-based termination happens at the target.
                float speedForVertical = verticalOffsetCurveDuration * speed;
                this.effectiveRange = Vector3.Distance(_targetPos, _initialPos);
				_parabolaPercent = effectiveRange / speedForVertical;
            }
            else _parabolaPercent = 1;
        }
        protected void SetupForParabola()
        {
            if (!useVerticalOffsetCurve || !isParabola) return;
			
            // Fixed height keeps the arc's height and duration and lets UpdateCurrentSpeed raise
            // the speed. Otherwise, with percent 2, both duration and height double while speed
            // stays the same.
            if(isFixedParabolaHeight){
                _verticalOffsetCurveDurationForParabola = this.verticalOffsetCurveDuration;
                _verticalOffsetValueForParabola = this.verticalOffsetValue;
            }
            else{
                _verticalOffsetCurveDurationForParabola = verticalOffsetCurveDuration * _parabolaPercent;
                _verticalOffsetValueForParabola = verticalOffsetValue * _parabolaPercent;
            }
        }

        protected float GetTravelDistancePerFrame() {
            return Time.deltaTime * _currentSpeed;
        }

        protected override bool OnHitSomething(Collider col){
			// A null collider passes both filters, so it marks the end of travel without applying
			// damage.
			if (state == State.Hit) return false;
            if (!CanBlocking(col)) return false;

			if (!CanHit(col)) return false;

			state=State.Hit;
			if (col!=null) HitCollider(col);
            return true;
		}

		
		// Update is called once per frame
		void Update(){
			if(state!=State.Shot) return;

            UpdateCurrentSpeed();
		}

		public override void ShowHitEffect(){
			CameraShake();
			PlayHitFeedbacks(cachedTransform.position);

			bool isFinish = false;
			//terminate the projectile upon collision if it doesn't shoot through terrain, or upon reaching max range
			if(!shootThrough) isFinish = true;
			else state = State.Shot;

			if (Time.time - _shootTime > maxLifeTime || _travelledDistance > effectiveRange) isFinish = true;
			if (isFinish) HitDelayDestroy();
		}

	}
}
