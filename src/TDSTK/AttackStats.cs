namespace TDSTK
{
	// Damage and force of one attack. Damage is relative: the weapon scales it by its owner's multiply.
	[System.Serializable]
	public class AttackStats
	{
		public float damageMin = 1;
		public float damageMax = 1;
		public float aoeRadius;
		public float impactForce;
		public float explosionForce;
		public float explosionRadius;

		public AttackStats Clone() { return (AttackStats)MemberwiseClone(); }
	}
}
