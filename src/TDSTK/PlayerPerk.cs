namespace TDSTK
{
	// A player's weapon modifiers, as fractions added to 1 (0 = no change, -0.2 = 20% less).
	[System.Serializable]
	public class PlayerPerk
	{
		public float weaponCDMul;
		public float weaponClipSizeMul;
		public float weaponAmmoCapMul;
		public float weaponReloadDurMul;

		public float GetWeaponCDMul() { return weaponCDMul; }
		public float GetWeaponClipSizeMul() { return weaponClipSizeMul; }
		public float GetWeaponAmmoCapMul() { return weaponAmmoCapMul; }
		public float GetWeaponReloadDurMul() { return weaponReloadDurMul; }
	}
}
