// A pickup: when a player unit touches it, its CollectEffect components apply, GameManager is told,
// and it goes back to the pool.
using UnityEngine;

namespace TDSTK
{
	public class Collectible : MonoBehaviour
	{
		public GameObject collectEffect;
		public float collectEffectDuration = 2;

		// A payload on the same object; it acts on the collecting player or on every tracked unit.
		public abstract class CollectEffect : MonoBehaviour
		{
			public bool applyToAll;

			public void Apply(UnitPlayer player)
			{
				if (applyToAll) ApplyEffectAll();
				else ApplyEffectSelf(player);
			}

			protected virtual void ApplyEffectSelf(UnitPlayer player) { }
			protected virtual void ApplyEffectAll() { }
		}

		private void OnTriggerEnter(Collider col)
		{
			if (!gameObject.activeInHierarchy) return;
			UnitPlayer player = col.gameObject.GetComponent<UnitPlayer>();
			if (player == null || player.IsDestroyed()) return;

			foreach (CollectEffect effect in GetComponentsInChildren<CollectEffect>())
				effect.Apply(player);
			GameManager.CollectibleCollected(this);
			if (collectEffect != null)
				ObjectPoolManager.Spawn(collectEffect, transform.position, Quaternion.identity, collectEffectDuration);
			ObjectPoolManager.Unspawn(gameObject);
		}
	}
}
