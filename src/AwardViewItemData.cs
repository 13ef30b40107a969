/*
 * One reward entry: its kind, its amount, and for fragments the tank config key.
 */
using UnityEngine;

public enum AwardType
{
    COIN,
    DIAMOND,
    FRAGMENT
}


public class AwardViewItemData
{

    public AwardType type;
    public int amount;

    public string skinId;


}
