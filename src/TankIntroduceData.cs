/*
 * Fills the level and name text fields of a tank introduction panel with the given strings.
 */
using UnityEngine;
using TMPro;
public class TankIntroduceData : MonoBehaviour
{
    public TextMeshProUGUI tankLevel;

    public TextMeshProUGUI tankName;
    public void SetData(string level, string shopName)
    {
        tankLevel.text = level;
        tankName.text = shopName;
    }
}
