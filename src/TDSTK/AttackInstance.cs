using UnityEngine;

namespace TDSTK
{
	// One attack in flight: who fired it, its (already scaled) stats and an optional on-hit effect.
	public class AttackInstance
	{
		public Unit srcUnit;
		public AttackStats aStats;
		public Effect effect;			// applied (as a copy) to each unit hit
		public bool isAOE;				// set on splash copies; aoeDistance scales their damage
		public float aoeDistance;

		public AttackInstance(Unit src, AttackStats stats, Effect onHitEffect = null)
		{
			srcUnit = src;
			aStats = stats;
			effect = onHitEffect;
		}

		// Shallow: the stats are shared, receivers never change them.
		public AttackInstance Clone() { return (AttackInstance)MemberwiseClone(); }

		public Unit GetOwnerUnit() { return srcUnit; }

		// Null once the shooter is gone; shots can outlive it.
		public Collider GetSourceUnitCollider() { return srcUnit ? srcUnit.GetComponent<Collider>() : null; }
	}
}
