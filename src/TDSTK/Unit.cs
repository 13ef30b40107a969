using System;
using System.Collections.Generic;
using BridaRa;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace TDSTK
{
	// Base of every tank: hit points, energy, effects, weapon groups, death.
	// Serialized fields survive Instantiate; the runtime state below is reset in Awake, because a
	// respawn clones the dying player.
	public class Unit : MonoBehaviour
	{
		public float hitPointFull = 10;
		public float hitPoint = 10;
		public float energyFull = 100;
		public float energy = 100;
		public float energyRate = 10;				// regained per second
		public float multiply = 1;					// scales the damage of this unit's attacks
		public float moveSpeed = 5;
		public Transform turretObject;				// turned toward targets; none: the body turns
		public List<UnitWeaponGroup> weaponGroups = new List<UnitWeaponGroup>();
		public GameObject destroyedEffect;			// pooled, shown on death

		protected NavMeshAgent _agent;
		protected int _currentGroup;
		protected bool _inited;
		protected float _velocity;
		private bool _destroyed;
		private Action _onDestroyed;
		private List<Effect> _effects = new List<Effect>();
		private Vector3 _lastPos;

		public Transform cachedTransform { get { return transform; } }
		public GameObject cachedGameObject { get { return gameObject; } }

		protected virtual void Awake()
		{
			_destroyed = false;
			_inited = false;
			_onDestroyed = null;
			_effects = new List<Effect>();
			_lastPos = transform.position;
			// Enabled once the unit is placed (no NavMesh in preview scenes).
			_agent = GetComponent<NavMeshAgent>();
			if (_agent) _agent.enabled = false;
		}

		protected virtual void Start() { Init(); }

		// A respawned player is moved while inactive; that jump is no movement.
		protected virtual void OnEnable() { _lastPos = transform.position; }

		// Mounts the weapons (once) and shows the current group.
		public virtual void Init()
		{
			if (_inited) return;
			_inited = true;
			for (int i = 0; i < weaponGroups.Count; i++) InitGroup(weaponGroups[i], i == _currentGroup);
		}

		protected void InitGroup(UnitWeaponGroup group, bool active)
		{
			// A clone of a live unit holds the old unit's mounted weapons; if the group mounts fresh
			// copies of them, the stale ones are removed.
			List<Weapon> mounted = new List<Weapon>();
			foreach (UnitWeaponGroupItem item in group.weaponItems)
				if (item.weapon && IsInside(item.weapon.transform)) mounted.Add(item.weapon);
			group.Init(this, GetPerk());
			foreach (Weapon weapon in mounted)
				if (!group.weaponItems.Exists(item => item.weapon == weapon)) Destroy(weapon.gameObject);
			group.SetActive(active);
		}

		private bool IsInside(Transform t)
		{
			for (; t != null; t = t.parent) if (t == transform) return true;
			return false;
		}

		protected virtual PlayerPerk GetPerk() { return null; }

		protected UnitWeaponGroup GetCurrentGroup() { return _currentGroup < weaponGroups.Count ? weaponGroups[_currentGroup] : null; }

		protected virtual void Update()
		{
			if (_destroyed || !GameManager.IsGamePlaying()) return;
			float dt = Time.deltaTime;
			foreach (UnitWeaponGroup group in weaponGroups) group.OnUpdate();
			GainEnergy(energyRate * dt);
			for (int i = _effects.Count - 1; i >= 0; i--)
			{
				Effect effect = _effects[i];
				effect.duration -= dt;
				if (effect.hpPerSecond != 0) hitPoint = Mathf.Clamp(hitPoint + effect.hpPerSecond * dt, 0, GetFullHitPoint());
				if (effect.duration <= 0) _effects.RemoveAt(i);
			}
			if (hitPoint <= 0) Destroyed();
		}

		// Measures the planar speed and faces the body along its movement.
		protected virtual void LateUpdate()
		{
			Vector3 delta = transform.position - _lastPos;
			delta.y = 0;
			_lastPos = transform.position;
			_velocity = Time.deltaTime > 0 ? delta.magnitude / Time.deltaTime : 0;
			if (delta.magnitude > 0.001f) transform.rotation = Quaternion.LookRotation(delta);
		}

		protected void TurnTurret(Vector3 point)
		{
			Transform t = turretObject ? turretObject : transform;
			Vector3 dir = point - t.position;
			dir.y = 0;
			if (dir.magnitude > 0.01f) t.rotation = Quaternion.LookRotation(dir);
		}

		// Straight to the point through the agent if it is on, else by moving the transform.
		protected void MoveToward(Vector3 point)
		{
			if (_agent && _agent.enabled)
			{
				_agent.speed = GetMoveSpeed();
				_agent.SetDestination(point);
				return;
			}
			Vector3 dir = point - transform.position;
			dir.y = 0;
			float step = GetMoveSpeed() * Time.deltaTime;
			transform.position += dir.magnitude <= step ? dir : dir.normalized * step;
		}

		protected float GetMoveSpeed()
		{
			float mul = 1;
			foreach (Effect effect in _effects) mul += effect.speedMul;
			return moveSpeed * Mathf.Max(0, mul);
		}

		// Damage is already scaled by the shooter's multiply; splash copies fall off with distance.
		public void ApplyAttack(AttackInstance att)
		{
			if (_destroyed || att == null || att.aStats == null) return;
			AttackStats stats = att.aStats;
			float damage = Random.Range(stats.damageMin, stats.damageMax);
			if (att.isAOE && stats.aoeRadius > 0) damage *= Mathf.Clamp01(1 - att.aoeDistance / stats.aoeRadius);
			hitPoint = Mathf.Max(0, hitPoint - damage);

			EventManager.Broadcast<Unit>(GameEvent.UnitApplyAttack, this);
			UnitPlayer player = GetUnitPlayer();
			if (player && player == GameManager.GetMainPlayer()) TDS.PlayerDamaged(player, damage);
			if (att.effect != null) ApplyEffect(att.effect.Clone());
			if (hitPoint <= 0) Destroyed(att);
		}

		// Keeps this very instance and counts its duration down.
		public void ApplyEffect(Effect effect) { _effects.Add(effect); }
		public void ClearAllEffect() { _effects.Clear(); }
		public bool IsStunned() { return _effects.Exists(effect => effect.stun && effect.duration > 0); }

		public bool IsDestroyed() { return _destroyed; }

		public float GetFullHitPoint() { return hitPointFull; }

		// Sets the full hit points and fills up to them.
		public void SetBaseHitPoint(float value) { OverrideHitPoint(value, OverrideMode.Replace); }

		public void OverrideHitPoint(float value, OverrideMode mode)
		{
			hitPointFull = mode == OverrideMode.Add ? hitPointFull + value : mode == OverrideMode.Multiply ? hitPointFull * value : value;
			hitPoint = hitPointFull;
		}

		public float GetFullEnergy() { return energyFull; }

		// A negative value spends energy.
		public void GainEnergy(float value) { energy = Mathf.Clamp(energy + value, 0, GetFullEnergy()); }

		public void SetDestroyCallback(Action callback) { _onDestroyed = callback; }

		public UnitPlayer GetUnitPlayer() { return this as UnitPlayer; }

		// Runs once: the subclass's bookkeeping, then the destroy callback, then removal.
		public void Destroyed(AttackInstance att = null)
		{
			if (_destroyed) return;
			_destroyed = true;
			if (destroyedEffect) ObjectPoolManager.Spawn(destroyedEffect, transform.position, transform.rotation, 3);
			OnDestroyed(att);
			Action callback = _onDestroyed;
			_onDestroyed = null;
			callback?.Invoke();
			Remove();
		}

		protected virtual void OnDestroyed(AttackInstance att) { }

		protected virtual void Remove() { Destroy(gameObject); }
	}
}
