using UnityEngine;
using System.Collections.Generic;

namespace TDSTK{
	/// <summary>
	/// Base for pooled projectiles: owns shot state, damage application, split chaining and
	/// destroy-time spawning.
	/// </summary>
	public class ShootObjectBase : MonoBehaviour{
		[System.NonSerialized]
		public bool isForAI=false;
		
		public float maxLifeTime=5;
		
		public float destroyDelay=0; //the delay before the object is destroyed, used for having a lingering effect
		public float impactCamShake=0.1f; //added value to camera shake on impact
		
		//hit detection radius. hit detection use spherecast where the sphere is a tiny portion of the projectile wherein the forward of the projectile is the radius of the shere
		public float hitRadius=0.25f;
		
		//this is the item to use when this projectile is destroyed, making a subsequent object.
		//used in case where some flame object would linger after the projectile is destroyed
		public GameObject objectPrefabUponDestroy;

		public SplitSettings splitSettings = new SplitSettings();

		public MoreMountains.Feedbacks.MMFeedbacks shootFeedbacks;
		public MoreMountains.Feedbacks.MMFeedbacks hitFeedbacks;

		public bool useCustomAttackStats=false;
		public AttackStats customAttackStats;
		
		// ============================================================================================================
		
		protected AttackInstance attInstance;
		/// <summary>
		/// Idle, then Shot while flying, then Hit; Hit blocks any further hit processing for this
		/// shot.
		/// </summary>
		protected State state;

		protected Transform cachedTransform;
		protected GameObject cachedGameObject;

		protected bool isInited=false;
		
		protected Unit _targetUnit;
		protected Vector3 _targetPos;

		protected Vector3 _initialPos;
		protected Vector3 _newPos;

		protected float _shootTime;
		
		/// <summary>
		/// Overwritten by every Shoot call, so this value only applies before the first shot.
		/// </summary>
		protected float effectiveRange=50;

        protected int _srcLayer;

		public void SetEffectiveRange(float v){ effectiveRange = v; }

		private void Awake(){
			Init();
		}
		/// <summary>
		/// Clearing split state on return to the pool lets the next Shoot start a fresh split chain
		/// from item 0, with the split flag a parent may have set put back to the view's own.
		/// </summary>
		private void OnDisable() {
			_currentSplitSettings = null;
			_currentSplitItemIndex = -1;
			splitSettings.enable = _splitEnable;
		}
		
		private const int MaxOverlapTestColliders = 200;
		private const int MaxRaycastCastHits = 200;
		/// <summary>
		/// Static buffers are shared by all projectiles; overlap results past 200 colliders are
		/// dropped.
		/// </summary>
		private static readonly Collider[] OverlapTestColliders = new Collider[MaxOverlapTestColliders];
		protected static readonly RaycastHit[] RaycastTestHits    = new RaycastHit[MaxRaycastCastHits];

		private int _currentSplitItemIndex = -1;
		private SplitSettings _currentSplitSettings;
		private bool _splitEnable;
		
		//initiate the projectile
		protected virtual void Init() {
			if(isInited) return;  //ignore if already initiated, used for object pooling
			isInited=true;

			cachedTransform = transform;
			cachedGameObject = gameObject;

			cachedGameObject.layer = TDS.GetLayerShootObject();
			_splitEnable = splitSettings.enable;
			
			if(hitFeedbacks) hitFeedbacks.Initialization();
			if(shootFeedbacks) shootFeedbacks.Initialization();
		}
		
		//shoot the projectile
		public virtual void Shoot(int srcLayer, float range, Transform shootPoint, AttackInstance aInstance, AimInfo aimInfo = null){
			Init();
			cachedGameObject.SetActive(true);
			// Stops a pending pooled unspawn countdown so a reused object is not removed
			// mid-flight.
			StopAllCoroutines();  //stop the die countdown if this object is instantiated from a pool

			SetupAttackInstance(aInstance);

			_isSplit = false;
			_srcLayer = srcLayer;
			
			effectiveRange = range;
			
			state=State.Shot;
			
			_shootTime=Time.time;

			_initialPos = shootPoint ? shootPoint.position : cachedTransform.position;

			// Only a root shot starts the chain here; split children already have their settings
			// and index assigned by their parent.
			if(splitSettings.enable && _currentSplitSettings == null){
				_currentSplitSettings = splitSettings;
				_currentSplitItemIndex = 0;
			}
			
			PlayShootFeedbacks(_initialPos);
		}

        protected void SetupAttackInstance(AttackInstance aInstance){
			attInstance=aInstance;

			//if used at a tower using custom ammo, the projectile will use a custom attackstat instead
			//mainly used for having specialized effect of the projectile, like AOE, extra damage, multiple damage type, etc
			//refer to the attackStat prefab on how to set this up
			if(useCustomAttackStats){
				Unit unit=attInstance.GetOwnerUnit();
				//the damage of the custom attack stats is scaled by the owner unit's multiplier
				AttackStats tempStats=customAttackStats.Clone();
                tempStats.damageMin = customAttackStats.damageMin * unit.multiply;
                tempStats.damageMax = customAttackStats.damageMax * unit.multiply;
				attInstance.aStats= tempStats;
			}
		}

		
		//called by the update function and in case of a homing projectile also target tracking function as well
		//check if the projectile is close enough to the target for the projectile to be consider hitting the target
		protected virtual bool OnHitSomething(Collider col){
			if (state == State.Hit) return false;

			if (!CanHit(col)) return false;

			state=State.Hit;

			if (col!=null) HitCollider(col);
            return true;
		}
		
		//check whether the projectile can hit the other object, based on the owners of the other unit
		//used to filter ownership of hit, preventing Player projectile hurting Player unit
		protected virtual bool CanHit(Collider col){
            //if hit target is not friendly and destination layer is source, then depends on friendly fire setting and check if it's friendly unit
            if (col != null && !GameManager.ShootObjectHitFriendly() && _srcLayer == col.gameObject.layer) return false;
			return true;
		}
		
		
		//what to do when this projectile collides with somethings
		protected virtual void HitCollider(Collider col){
			// Collectibles are removed from the field instead of taking damage.
			if (col != null && col.gameObject.layer == TDS.GetLayerCollectible()){
                ObjectPoolManager.Unspawn(col.gameObject);
			}
            else if (attInstance != null && col != null){
                float aoeRadius = attInstance.aStats.aoeRadius;
				if (aoeRadius > 0){
					int numColliders = Physics.OverlapSphereNonAlloc(cachedTransform.position, aoeRadius, OverlapTestColliders);
					for (int i = 0; i < numColliders; i++){
						// The directly hit collider takes full damage without the AOE flag or
						// distance.
						if (OverlapTestColliders[i] == col){
							Unit unit = col.gameObject.GetComponent<Unit>();
							if (unit != null) unit.ApplyAttack(attInstance.Clone());
						}
                        else{
							if (!GameManager.ShootObjectHitFriendly() && OverlapTestColliders[i].gameObject.layer == _srcLayer) continue;
							Unit unit = OverlapTestColliders[i].gameObject.GetComponent<Unit>();
                            AttackInstance attackInstance = attInstance.Clone();
                            attackInstance.isAOE = true;
                            // Distance from impact is stored so the receiver can scale AOE damage.
                            attackInstance.aoeDistance = Vector3.Distance(cachedTransform.position, OverlapTestColliders[i].transform.position);
							//unit can be null because not all colliders have an associate unit script
							//used mostly as a physical collider
							if (unit != null) unit.ApplyAttack(attackInstance);
						}
					}
				}
                else{
					Unit unit = col.gameObject.GetComponent<Unit>();
					if (unit != null) unit.ApplyAttack(attInstance);
				}
				
				Vector3 attackForwardDir = Quaternion.Euler(0,cachedTransform.eulerAngles.y,0)*Vector3.forward;
				TDSPhysics.ApplyAttackForce(cachedTransform.position, attackForwardDir, col.gameObject, attInstance.aStats);
			}

			// Split runs for every hit, including collectibles and hits with no collider.
			Split(col);
		}
		
		//what to do when hit effect is to be display
		public virtual void ShowHitEffect(){
			CameraShake();
			PlayHitFeedbacks(cachedTransform.position);
			
			HitDelayDestroy();
		}
		
		//create a camera shake by the projectile if spawn within view of the camera
		//take a special note on this part of the code for when using the default camera shake, the script need to be adjusted accordingly
		protected void CameraShake(){
            TDS.CameraShake(attInstance.GetOwnerUnit(), impactCamShake);
		}
		
		//destroy the projectile after the specified idle delay before destroy. the delay is where the trail render effect continue fading out after it's hit
		protected virtual void HitDelayDestroy(){
            state = State.Hit;

			var newDestroyDelay=destroyDelay;
            // Negative delays are treated as zero.
            if (destroyDelay <= 0) newDestroyDelay = 0;

			SpawnObjectUponDestroy();
			
			ObjectPoolManager.Unspawn(cachedGameObject, newDestroyDelay);
			
			if (_aimMarker)
            {
                _aimMarker.Disable(()=>{
					_aimMarker = null;
				});
			}
		}
		
		private void SpawnObjectUponDestroy(){
			//when this projectile is destroyed, spawn another object the prefab setting for destroyPrefab
			//this is used in the case where, for example, some flame object would persist after the projectile is destroyed
			if (objectPrefabUponDestroy){
                ShootObjectBase shootObjectBaseUponDestroy = ObjectPoolManager.Spawn(objectPrefabUponDestroy, cachedTransform.position, cachedTransform.rotation).GetComponent<ShootObjectBase>();
				if (shootObjectBaseUponDestroy)
                {
		            shootObjectBaseUponDestroy.IgnoreCollider(attInstance.GetSourceUnitCollider());
                    shootObjectBaseUponDestroy.Shoot(_srcLayer, this.effectiveRange, cachedTransform, attInstance.Clone());
                    // A short collider delay keeps the spawned object from reacting at once on its
                    // spawn point.
                    shootObjectBaseUponDestroy.DisableCollider(0.1f);
                }
			}
		}
		
		
		protected void PlayHitFeedbacks(Vector3 pos){
			if(hitFeedbacks != null) hitFeedbacks.PlayFeedbacks(pos);
		}
		private void PlayShootFeedbacks(Vector3 pos){
			if(shootFeedbacks != null) shootFeedbacks.PlayFeedbacks(pos);
		}

		private bool _isSplit;
		private void Split(Collider col){
			// _isSplit limits each shot to one split, even with continuous hits.
			if (!splitSettings.enable || _isSplit) return;
			
			var splitSetting = GetCurrentSplitSettingItem();
			if (splitSetting == null) return;
			
			_isSplit = true;
			switch (splitSetting.mode){
				case SplitMode.Aim:
					SplitAim(col, splitSetting);
					break;
                case SplitMode.AOE:
					SplitAOE(splitSetting);
					break;
			}
		}

		public void ResetIsSplit(){
			_isSplit = false;
		}
        protected virtual void SplitAim(Collider col, SplitSettingItem splitSetting){
			var shootObjectPos = GetSplitShootObjectPosition();
			
            int numColliders = Physics.OverlapSphereNonAlloc(shootObjectPos, splitSetting.range, OverlapTestColliders, 1 << TDS.GetLayerAIUnit());
			
			if(numColliders == 0) return;

			// The directly hit collider is excluded so split shots go to other AI units.
			List<Collider> allColliders = new List<Collider>();
			for(var i = 0; i < numColliders; i++){
				allColliders.Add(OverlapTestColliders[i]);
			}
			for(var i = 0; i < allColliders.Count; i++){
				if(allColliders[i] == col){
					allColliders.RemoveAt(i);
					i--;
				}
			}
            List<UnitAI> targetList = new List<UnitAI>();

			// Colliders without a UnitAI are skipped, so fewer than count targets may be fired at.
			var count = Mathf.Min(allColliders.Count, splitSetting.count);
			
            for (var i = 0; i < count && targetList.Count < count; i++){
				var unit = allColliders[i].GetComponent<UnitAI>();
				if (unit) targetList.Add(unit);
			}
			
			foreach(var unit in targetList){
				var targetPos = unit.transform.position;
				// Target height is flattened to the shot's height so splits travel level.
				targetPos.y = shootObjectPos.y;
				var shootRot = Quaternion.LookRotation(targetPos - shootObjectPos);
                FireSplitShootObject(shootRot, splitSetting, unit);
			}
		}

		protected void SplitAOE(SplitSettingItem splitSetting){
			var offsetAngle = Random.Range(0f, 360f);
			
			// Shots are spaced evenly around a random start angle, e.g. count 8 gives 45 degrees
			// apart.
			var perAngle = 360f / splitSetting.count;
			for (var i = 0; i < splitSetting.count; i++){
                Quaternion shootRot = Quaternion.Euler(0, offsetAngle + i * perAngle, 0);
                FireSplitShootObject(shootRot, splitSetting);
			}
		}

        protected void FireSplitShootObject(Quaternion shootRot, SplitSettingItem splitSetting, UnitAI target = null){
            GameObject splitObject = ObjectPoolManager.Spawn(splitSetting.prefab ? splitSetting.prefab : cachedGameObject, GetSplitShootObjectPosition(), shootRot);
            ShootObjectBase shootObjectBase = splitObject.GetComponent<ShootObjectBase>();
			if(shootObjectBase){
				shootObjectBase.DisableCollider(0.5f);
				shootObjectBase.IgnoreCollider(attInstance.GetSourceUnitCollider());
				shootObjectBase.effectiveRange = splitSetting.range;
				AimInfo aimInfo=null;
				if (target) aimInfo=new AimInfo(target);
				// Shoot sets effectiveRange from the range argument, so the split range is passed
				// to it as well.
				shootObjectBase.Shoot(_srcLayer, splitSetting.range, cachedTransform, attInstance, aimInfo);

				// Each child moves one item deeper, and splits again only while items remain at
				// that depth.
				shootObjectBase._currentSplitItemIndex = this._currentSplitItemIndex + 1;
				shootObjectBase._currentSplitSettings = this._currentSplitSettings;
				shootObjectBase.splitSettings.enable = shootObjectBase._currentSplitItemIndex < shootObjectBase._currentSplitSettings.items.Count;
			}
        }

		private SplitSettingItem GetCurrentSplitSettingItem(){
			return _currentSplitSettings?.GetItem(_currentSplitItemIndex);
		}
		protected virtual Vector3 GetSplitShootObjectPosition(){
			return cachedTransform.position;
		}

		public virtual Collider GetCollider(){
            return null;
		}

		public virtual void IgnoreCollider(Collider col){ }
		
		public virtual void DisableCollider(float duration=0.05f){ }
		
		protected AimMarker _aimMarker;

		//indicate whether this shootable type require aiming
		public virtual bool IsRequireAiming(){ return false; }

		//a convenient way to check if need to use recoil when shooting
		public virtual bool IsRandCursorForRecoil(){
			return false;
		}

		//called when needed to update aim marker correspond to the shootobject type
		public virtual bool UpdateAimMarkerTarget(AimMarker aimMarker, Transform shootPoint, float attackRange, AttackInstance aInstance, AimInfo aimInfo){
			return false;
		}

		
		//used for updating the AimMarker target position and provide the unit who is going to see the aimmarker
		protected void UpdateAimMarkerTargetPosition(Vector3 target){
            if (_aimMarker){
                _aimMarker.SetTargetPosition(attInstance.GetOwnerUnit().cachedTransform, target);
            }
		}
		//used for updating the AimMarker target transform and provide the source unit who is going to see the aimmarker
		protected void UpdateAimMarkerTargetTransform(Transform target, bool followTarget=false){
            if (_aimMarker){
                _aimMarker.SetTarget(attInstance.GetOwnerUnit().cachedTransform, target);
                _aimMarker.keepFollowTarget = followTarget;

                if (followTarget){
                    _aimMarker.AimMode = AimMarker.AimModes.Transform;
                }
            }
		}
		
		
		protected enum State {Idle, Shot, Hit}
		
		
		public Unit GetOwnerUnit(){ return attInstance.GetOwnerUnit(); }
    }


	[System.Serializable]
	public class SplitSettings{
		public bool enable;
		[SerializeField]
		public List<SplitSettingItem> items = new List<SplitSettingItem>();
        public SplitSettingItem GetItem(int index){
			// Indices at or past the list end return null, which ends the split chain.
			if(index < items.Count) return items[index];
			return null;
		}
	}

	[System.Serializable]
	public class SplitSettingItem{
		public SplitMode mode;
		public GameObject prefab;
		/// <summary>
		/// Number of split shots; for AOE this also divides 360 degrees.
		/// </summary>
		public int count = 8;
		public int range = 15;
	}
}
