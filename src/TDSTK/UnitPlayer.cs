using UnityEngine;

namespace TDSTK
{
	// The player's tank, also used for wingmen (a wingman carries a WingMan component). Input calls
	// Move, aim, fire and boost; every frame it fires at the manual aim point or the nearest hostile.
	public class UnitPlayer : Unit
	{
		public int level;
		public UnitWeaponGroup ultWeaponGroup = new UnitWeaponGroup();
		public PlayerPerk perk = new PlayerPerk();
		public float boostMultiplier = 2;			// speed while boosting with energy left
		public float boostEnergyCost = 40;			// per second, against energyRate regained
		public float scoreMultiplier = 1;

		private bool _continuousFire;
		private bool _fireDisabled;
		private bool _boosting;
		private bool _manualAim;
		private Vector3 _aimPoint;
		private UnitAbilityManager _abilityManager;

		protected override void Awake()
		{
			base.Awake();
			gameObject.layer = TDS.GetLayerPlayer();
			_abilityManager = GetComponent<UnitAbilityManager>();
			_continuousFire = _fireDisabled = _boosting = _manualAim = false;
		}

		public override void Init()
		{
			if (_inited) return;
			base.Init();
			InitGroup(ultWeaponGroup, true);
		}

		protected override PlayerPerk GetPerk() { return perk; }

		protected override void Update()
		{
			base.Update();
			if (IsDestroyed() || !GameManager.IsGamePlaying()) return;
			ultWeaponGroup.OnUpdate();
			if (_boosting && energy > 0) GainEnergy(-boostEnergyCost * Time.deltaTime);

			UnitWeaponGroup group = GetCurrentGroup();
			if (group == null || _fireDisabled || IsStunned()) return;
			// Wingmen fire on their own whatever the auto-fire setting.
			bool autoFire = GameManager.EnableAutoFire() || this != GameManager.GetMainPlayer();
			if (!_continuousFire && !autoFire) return;
			if (_manualAim)
			{
				TurnTurret(_aimPoint);
				if (!group.OnCoolDown()) group.FireWeapon(_aimPoint);
				return;
			}
			Unit target = UnitTracker.GetNearestHostileUnit(transform.position, group.GetRange());
			if (target) TurnTurret(target.cachedTransform.position);
			if (target || _continuousFire)
			{
				if (!group.OnCoolDown()) group.FireWeapon(target);
			}
			else group.OnNoTarget();
		}

		// Called on frames with stick input only, so the tank stops when the stick is let go.
		public void Move(Camera cam, Vector2 screenDir)
		{
			UnitWeaponGroup group = GetCurrentGroup();
			if (IsDestroyed() || IsStunned() || !GameManager.IsGamePlaying() || (group != null && !group.GetAllowMove())) return;
			float speed = GetMoveSpeed() * (_boosting && energy > 0 ? boostMultiplier : 1);
			Vector3 step = ScreenDirectionToWorld(cam, screenDir) * (Mathf.Min(1, screenDir.magnitude) * speed * Time.deltaTime);
			transform.position += step;
		}

		// A screen direction as a unit vector on the ground, through the camera's flattened axes.
		public Vector3 ScreenDirectionToWorld(Camera cam, Vector2 screenDir)
		{
			Vector3 forward = cam ? cam.transform.forward : Vector3.forward;
			forward.y = 0;
			if (forward.magnitude < 0.001f) forward = Vector3.forward;
			forward.Normalize();
			Vector3 right = new Vector3(forward.z, 0, -forward.x);
			return (forward * screenDir.y + right * screenDir.x).normalized;
		}

		public Vector3 AimTurretToScreenSpaceDirection(Camera cam, Vector2 screenDir)
		{
			Vector3 dir = ScreenDirectionToWorld(cam, screenDir);
			TurnTurret(transform.position + dir);
			return dir;
		}

		public void ManualAimToWorldPosition(Vector3 pos)
		{
			_manualAim = true;
			_aimPoint = pos;
			TurnTurret(pos);
		}

		public void CancelManualAim() { _manualAim = false; }

		public float GetRange()
		{
			UnitWeaponGroup group = GetCurrentGroup();
			return group != null ? group.GetRange() : 0;
		}

		public void FireToNearestUnit()
		{
			UnitWeaponGroup group = GetCurrentGroup();
			if (group == null || IsDestroyed() || !GameManager.IsGamePlaying()) return;
			Unit target = UnitTracker.GetNearestHostileUnit(transform.position, group.GetRange());
			if (target) TurnTurret(target.cachedTransform.position);
			group.FireWeapon(target);
		}

		public void BeginContinuousFire()
		{
			UnitWeaponGroup group = GetCurrentGroup();
			if (_continuousFire || group == null || !GameManager.EnableContinuousFire()) return;
			_continuousFire = true;
			group.BeginContinuousFire();
		}

		public void EndContinuousFire()
		{
			UnitWeaponGroup group = GetCurrentGroup();
			if (!_continuousFire || group == null) return;
			_continuousFire = false;
			group.EndContinuousFire();
		}

		public void DisableFire()
		{
			_fireDisabled = true;
			GetCurrentGroup()?.OnDisableFire();
		}

		public void EnableFire() { _fireDisabled = false; }

		public void Reload() { GetCurrentGroup()?.Reload(); }

		// Wraps around the weapon groups.
		public void ScrollWeapon(int step)
		{
			if (weaponGroups.Count < 2) return;
			EndContinuousFire();
			weaponGroups[_currentGroup].SetActive(false);
			_currentGroup = ((_currentGroup + step) % weaponGroups.Count + weaponGroups.Count) % weaponGroups.Count;
			UnitWeaponGroup group = weaponGroups[_currentGroup];
			group.SetActive(true);
			TDS.SwitchWeapon(this, group, group.weaponItems.Count > 0 ? group.weaponItems[0].weapon : null);
		}

		public void FireAbility()
		{
			if (GameManager.EnableAbility() && _abilityManager) _abilityManager.Fire(this, 0);
		}

		public FireState CanULTFire() { return ultWeaponGroup.CanFire(); }
		public float GetULTCurrentCD() { return ultWeaponGroup.GetCurrentCD(); }
		public float GetULTCoolDown() { return ultWeaponGroup.GetCoolDown(); }
		public bool isULTFiring() { return ultWeaponGroup.IsFiring(); }

		public void FireULT(Vector3 pos)
		{
			if (IsDestroyed() || !GameManager.IsGamePlaying() || CanULTFire() != FireState.CanFire) return;
			TurnTurret(pos);
			ultWeaponGroup.FireWeapon(pos);
		}

		// With no hostile in range the ultimate goes straight ahead.
		public void FireULTToNearestUnit()
		{
			if (IsDestroyed() || !GameManager.IsGamePlaying() || CanULTFire() != FireState.CanFire) return;
			Unit target = UnitTracker.GetNearestHostileUnit(transform.position, ultWeaponGroup.GetRange());
			if (target) TurnTurret(target.cachedTransform.position);
			ultWeaponGroup.FireWeapon(target);
		}

		// Both are called every frame by the input, so they only set the state.
		public void BeginBoosting() { _boosting = true; }
		public void EndBoosting() { _boosting = false; }

		public float GetVelocity() { return IsDestroyed() || !gameObject.activeInHierarchy ? 0 : _velocity; }

		public float GetScoreMultiplier() { return scoreMultiplier; }

		// Turns the agent on where the unit now stands.
		public void SetAgentEnable()
		{
			if (!_agent) return;
			_agent.enabled = true;
			_agent.Warp(transform.position);
		}

		// A wingman keeps to its slot beside the main player.
		public void ChaseTarget(Vector3 pos)
		{
			if (!IsDestroyed() && !IsStunned() && GameManager.IsGamePlaying()) MoveToward(pos);
		}

		// GameManager may clone this unit as the respawn template during the call, so it is only hidden.
		protected override void OnDestroyed(AttackInstance att) { GameManager.PlayerDestroyed(this); }

		protected override void Remove() { gameObject.SetActive(false); }
	}
}
