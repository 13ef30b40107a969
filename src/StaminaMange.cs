/// <summary>
/// Stamina settings: cost per level, base cap, cap added per VIP level and seconds per recovered
/// point.
/// </summary>
public class StaminaMange
{
    public static int levelSpendStamina = 5;
    public static int baseStamina = 30;
    public static int vipUpgrade = 10;
    public static int recoverTime = 300;
}
