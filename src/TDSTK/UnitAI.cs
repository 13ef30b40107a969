using BridaRa;
using UnityEngine;

namespace TDSTK
{
	// An enemy tank: tracked as a hostile unit, it chases the main player, turns its turret to the
	// nearest player unit in range and fires its first weapon group. It is destroyed on death.
	public class UnitAI : Unit
	{
		public int scoreValue = 10;
		public int gold;					// loot for the settlement
		public int diamond;
		public int fragment;

		protected override void Awake()
		{
			base.Awake();
			gameObject.layer = TDS.GetLayerAIUnit();
		}

		// Registered in Start: GameManager.Awake clears the tracker.
		protected override void Start()
		{
			base.Start();
			UnitTracker.AddUnit(this);
			if (_agent) _agent.enabled = GameManager.GetInstance() != null;
		}

		private void OnDisable() { UnitTracker.RemoveUnit(this); }

		protected override void Update()
		{
			base.Update();
			if (IsDestroyed() || !GameManager.IsGamePlaying() || IsStunned()) return;
			UnitWeaponGroup group = GetCurrentGroup();
			float range = group != null ? group.GetRange() : 0;
			Unit target = UnitTracker.GetNearestHostileUnit(transform.position, range, 1 << TDS.GetLayerPlayer());
			Unit chase = target ? target : GameManager.GetMainPlayer();
			if (!chase) return;

			// Closes in until a target is in range, then holds.
			MoveToward(target ? transform.position : chase.cachedTransform.position);
			TurnTurret(chase.cachedTransform.position);
			if (target && group != null && !group.OnCoolDown()) group.FireWeapon(target);
		}

		protected override void OnDestroyed(AttackInstance att)
		{
			UnitTracker.RemoveUnit(this);
			GameManager.UnitDestroyed(this);
			EventManager.Broadcast(GameEvent.UnitDestroyed);
			if (GameManager.GetMainPlayer())
			{
				GameManager.GainScore(scoreValue);
				GameManager.GainGold(gold);
				GameManager.GainDiamond(diamond);
				GameManager.GainFragment(fragment);
			}
			CollectibleDropManager.UnitDestroyed(transform.position);
		}
	}
}
