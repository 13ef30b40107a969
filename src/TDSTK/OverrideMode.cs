namespace TDSTK
{
	// How Unit.OverrideHitPoint combines the given value with the current full hit points.
	public enum OverrideMode { Replace, Add, Multiply }
}
