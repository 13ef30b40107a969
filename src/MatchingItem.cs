/*
 * Fills one matching slot. The nickname goes to the label, and the tank's matching sprite replaces
 * the icon when its config has one; otherwise the prefab's icon stays.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MatchingItem : MonoBehaviour
{
    public TextMeshProUGUI nameLabel;
    public Image tankIcon;

    public void SetData(string tankName, string nickName)
    {
        nameLabel.text = nickName;
        Sprite matchingSprite = TankConfig.GetTankConfig(tankName).matchingSprite;

        if (matchingSprite)
        {
            tankIcon.sprite = matchingSprite;
        }
    }
}
