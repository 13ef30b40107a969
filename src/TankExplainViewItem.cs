/*
 * Shows one passive skill row of a tank: its icon and, until the tank reaches the row's unlock
 * level, a lock with the required level.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using BridaRa;
using UnityEngine.UI;

public class TankExplainViewItem : MonoBehaviour
{
    public GameObject unlockRoot;
    public Image skillIcon;
    public TextMeshProUGUI unlockLevelText;

    public void RefreshData(string tankName, int itemNumber, int currentLevel)
    {
        // Row n unlocks at level n*5: row 0 is always open, row 2 opens at level 10.
        if (currentLevel >= itemNumber * 5)
            unlockRoot.SetActive(false);
        else
            unlockRoot.SetActive(true);
                
        unlockLevelText.text = "LV." + (itemNumber * 5) + "解锁";
        if (currentLevel >= itemNumber * 5)
        {
            unlockLevelText.gameObject.SetActive(false);
        }
        else
        {
            unlockLevelText.gameObject.SetActive(true);
        }

        // The tank's own list maps the row index to a shared sprite index.
        List<int> passivityImageNumberList = TankSkillDescribeConfig.GetTankSkillDescribe(tankName).passivityImageNumberList;
        skillIcon.sprite = TankSkillDescribeConfig.passivitySpritesList[passivityImageNumberList[itemNumber]];
        skillIcon.SetNativeSize();
    }
}
