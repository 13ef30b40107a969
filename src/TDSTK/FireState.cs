namespace TDSTK
{
	// Result of a fire request. UnitWeaponGroup.CanFire checks in this order; NoTarget is a weapon's
	// refusal (inactive, or its shot needs aim info and has none).
	public enum FireState { CanFire, CoolDown, OutOfAmmo, Reloading, OutOfEnergy, NoTarget }
}
