/*
 * Each time it is enabled, writes the player's current level into the stage text.
 */
using UnityEngine;

public class StageLabel : MonoBehaviour
{
    public TMPro.TextMeshProUGUI stageText;

    private void OnEnable()
    {
        stageText.text = "第" + GamePlayerData.GetLevel().ToString() + "关";
    }
}
