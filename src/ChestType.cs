// Chest kinds; stored as ints in ChestConfigAsset and the chest-slot save, so the order is fixed.
public enum ChestType
{
    NORMAL,
    HIGHER,
    ULTIMATE,
    NORMAL_GOLD,
    NORMAL_DIAMOND,
    NORMAL_FRAGMENT
}
