/// <summary>
/// One matching entry: the tank name for the icon lookup and the nickname for the label.
/// </summary>
public class ChickMatchingItemData
{
    public string tankName;
    public string nickname;
}
