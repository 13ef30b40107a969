namespace TDSTK
{
	// One weapon of a UnitWeaponGroup and how it repeats per fire.
	[System.Serializable]
	public class UnitWeaponGroupItem
	{
		public Weapon weapon;			// the prefab, replaced by the mounted instance on Init
		public int repeatCount = 1;		// shots per fire
		public float fireMinDelay;		// random delay added before each shot
		public float fireMaxDelay;
		public float repeatDelay;		// extra delay between repeats
	}
}
