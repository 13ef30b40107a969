using UnityEngine;

namespace TDSTK{
	//called for projectile that just shoot through in a linear manner
	public class ShootThroughShootObject : ShootObjectBase{
		public bool shootThrough=false; //whether this projectile shoot through terrain and not terminate until it hit a target or die from timeout
		
		//setup what this projectile blocked by, which layer it interacted with
		[SerializeField]
		public LayerMask blockingMask= DefaultBlockingMask;
		/// <summary>
		/// -1 means every layer blocks, so CanBlocking skips the layer test.
		/// </summary>
		protected const int DefaultBlockingMask = -1;
		protected LayerMask _hitMask;

		public ReflectSetting reflectSetting = new ReflectSetting();
		private bool _isReflected;
		private ReflectSetting _currentReflectSetting;
		
		public override void Shoot(int srcLayer, float attackRange, Transform shootPoint, AttackInstance aInstance, AimInfo aimInfo=null){
			base.Shoot(srcLayer, attackRange, shootPoint, aInstance, aimInfo);
			_isReflected = false;

            if (reflectSetting.enable){
                // A fresh copy each shot, so a pooled bounce fired anew has all its bounces; a
                // parent writes its reflected object's counts after this Shoot.
				_currentReflectSetting = new ReflectSetting();
				_currentReflectSetting.enable = reflectSetting.enable;
				_currentReflectSetting.times = reflectSetting.times;
				_currentReflectSetting.prefab = reflectSetting.prefab;
			} else{
				_currentReflectSetting = null;
			}
			
			// Friendly, projectile and collectible layers are left out of sphere casts per game
			// settings; trigger layers always are.
			UpdateSphereCastMask(!GameManager.ShootObjectHitFriendly(),
				!GameManager.ShootObjectHitShootObject(),
				!GameManager.ShootObjectHitCollectible()
			);
		}

		protected virtual void UpdateSphereCastMask(bool ignoreFriendly, bool ignoreShootObject, bool ignoreCollectible){
			int ignoreMask = 0;
			ignoreMask |= 1 << TDS.GetLayerTrigger();
			if (ignoreFriendly) ignoreMask |= 1 << _srcLayer;
			if (ignoreShootObject) ignoreMask |= 1 << TDS.GetLayerShootObject();
			if (ignoreCollectible) ignoreMask |= 1 << TDS.GetLayerCollectible();
			_hitMask = ~ignoreMask;
		}
		
		protected bool CanBlocking(Collider col){
			if (col != null && blockingMask != DefaultBlockingMask){
                if (((1 << col.gameObject.layer) & blockingMask) == 0) return false;
			}
			return true;
		}

		protected void Reflect(Collider col, Vector3 hitPoint, Vector3 inDirection, Vector3 normal){
			if (_currentReflectSetting == null) return;
			
			_isReflected = true;
			// Normal is flattened so bounces stay in the horizontal plane.
			normal.y = 0;
			normal.Normalize();
			var reflectRot = Quaternion.LookRotation(Vector3.Reflect(inDirection, normal));

			ShootThroughShootObject reflectShootObject = ObjectPoolManager.Spawn(_currentReflectSetting.prefab ? _currentReflectSetting.prefab : cachedGameObject, hitPoint, reflectRot).GetComponent<ShootThroughShootObject>();
			if(!reflectShootObject) return;
			
			reflectShootObject.DisableCollider(0.5f);
			reflectShootObject.IgnoreCollider(col);
			reflectShootObject.IgnoreCollider(attInstance.GetSourceUnitCollider());
			
			// Shoot runs before the bounce settings are written, because Shoot resets the child's
			// settings, and leaves none when the child's own reflect setting is off.
			reflectShootObject.Shoot(_srcLayer, this.effectiveRange, null, attInstance);

			reflectShootObject._currentReflectSetting = new ReflectSetting();
			reflectShootObject._currentReflectSetting.enable = true;
			reflectShootObject._currentReflectSetting.prefab = _currentReflectSetting.prefab;
			// Each bounce passes on one fewer remaining bounce, so a chain ends after times
			// reflections.
			reflectShootObject._currentReflectSetting.times = _currentReflectSetting.times - 1;

			reflectShootObject._isReflected = false;
		}
		protected bool CanReflect(){
			// _isReflected allows only one bounce per projectile.
			return _currentReflectSetting != null && _currentReflectSetting.enable && _currentReflectSetting.times > 0 && !_isReflected;
        }

		protected bool IsCanReflectCollider(Collider col){
			return ((1 << col.gameObject.layer) & blockingMask) > 0;
		}
	}
}
