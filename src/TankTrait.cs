// Tank quality (普通/勇者/史诗/传说); stored as an int in TankConfigAsset.
public enum TankTrait
{
    Common,
    Brave,
    Epic,
    Legend
}
