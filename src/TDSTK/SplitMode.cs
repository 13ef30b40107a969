namespace TDSTK
{
	// How a split shot picks its children's directions (serialized in SplitSettingItem.mode).
	public enum SplitMode { Aim, AOE }
}
