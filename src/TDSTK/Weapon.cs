using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TDSTK
{
	// Makes the shots of one mounted weapon. Its UnitWeaponGroup keeps cooldown, clip, ammo and energy.
	public class Weapon : MonoBehaviour
	{
		public Sprite icon;
		public GameObject shootObject;					// prefab carrying a ShootObjectBase
		public List<Transform> shootPoints = new List<Transform>();	// none: the weapon itself
		public float range = 20;
		public float spread;							// random yaw in degrees, either side
		public AttackStats stats = new AttackStats();	// damage before the owner's multiply
		public bool continuousFire;						// held fire (beam, flame)
		public bool allowMoveWhileFiring = true;
		public GameObject aimMarker;					// optional pooled AimMarker showing where shots land
		public GameObject muzzleEffect;					// optional, shown once per chain at each shoot point
		public float muzzleDuration = 0.1f;

		private Unit _owner;
		private bool _continuous;
		private int _pending;							// delayed shots not yet made
		private int _effectIndex = -1;
		private int _abilityID;

		public void Init(Unit owner, UnitWeaponGroup group) { _owner = owner; }

		public void Reset()
		{
			StopAllCoroutines();
			_pending = 0;
			_continuous = false;
		}

		// The group applies the perk's modifiers itself.
		public void SetPlayerPerk(PlayerPerk perk) { }

		private void OnDisable() { _pending = 0; }

		public FireState Fire(FireState groupState, bool firstInChain, float delay, AimInfo aimInfo)
		{
			if (!gameObject.activeInHierarchy || !shootObject || !_owner || _owner.IsDestroyed()) return FireState.NoTarget;
			if (aimInfo == null && shootObject.GetComponent<ShootObjectBase>().IsRequireAiming()) return FireState.NoTarget;

			if (delay > 0)
			{
				_pending++;
				StartCoroutine(FireLater(firstInChain, delay, aimInfo));
			}
			else Shoot(firstInChain, aimInfo);
			return FireState.CanFire;
		}

		private IEnumerator FireLater(bool firstInChain, float delay, AimInfo aimInfo)
		{
			yield return new WaitForSeconds(delay);
			_pending--;
			if (_owner && !_owner.IsDestroyed()) Shoot(firstInChain, aimInfo);
		}

		private void Shoot(bool firstInChain, AimInfo aimInfo)
		{
			int count = Mathf.Max(1, shootPoints.Count);
			for (int i = 0; i < count; i++)
			{
				Transform point = shootPoints.Count > 0 ? shootPoints[i] : transform;
				if (firstInChain && muzzleEffect) ObjectPoolManager.Spawn(muzzleEffect, point.position, point.rotation, muzzleDuration);

				float yaw = point.eulerAngles.y + Random.Range(-spread, spread);
				GameObject obj = ObjectPoolManager.Spawn(shootObject, point.position, Quaternion.Euler(0, yaw, 0));
				ShootObjectBase so = obj.GetComponent<ShootObjectBase>();
				so.isForAI = _owner is UnitAI;
				so.IgnoreCollider(_owner.GetComponent<Collider>());

				AttackStats scaled = stats.Clone();
				scaled.damageMin *= _owner.multiply;
				scaled.damageMax *= _owner.multiply;
				AttackInstance att = new AttackInstance(_owner, scaled, _effectIndex >= 0 ? EffectDB.CloneItem(_effectIndex) : null);

				if (aimMarker)
				{
					AimMarker marker = ObjectPoolManager.Spawn(aimMarker, point.position, Quaternion.identity).GetComponent<AimMarker>();
					if (!so.UpdateAimMarkerTarget(marker, point, GetRange(), att, aimInfo) && marker) marker.Disable(null);
				}
				so.Shoot(_owner.gameObject.layer, GetRange(), point, att, aimInfo);
			}
		}

		public void OnBeginContinuousFire() { _continuous = true; }
		public void OnEndContinuousFire() { _continuous = false; }
		public void OnNoTarget() { _continuous = false; }
		public void OnDisableFire() { _continuous = false; }

		// Alternate fire uses the ability set by ChangeAbility.
		public void FireAlt(UnitAbilityManager abilityManager)
		{
			if (abilityManager) abilityManager.Fire(_owner, _abilityID);
		}

		// Continuous weapons have nothing of their own to reload.
		public void Reload() { }

		public float GetRange() { return range; }

		// Later attacks carry this effect (index into EffectDB, negative for none).
		public void ChangeEffect(int effectID, int effectIndex) { _effectIndex = effectIndex; }
		public void ChangeAbility(int abilityID) { _abilityID = abilityID; }

		public bool IsFiring() { return _continuous || _pending > 0; }
		public bool GetAllowMove() { return allowMoveWhileFiring || !IsFiring(); }
	}
}
