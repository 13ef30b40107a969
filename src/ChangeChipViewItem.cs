/*
 * One row in the chip-change list: it shows a chip's sprite, property label and its bonus at the
 * current level. On click it writes the chip into the chosen slot of the saved equipment. It first
 * clears the chip from the slot that already held it, so the chip is not left in its previous slot
 * as well. It then saves and broadcasts ChangeChip, which closes the list dialog.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChangeChipViewItem : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI propertyLabel;
    public TextMeshProUGUI addLabel;

    string selfName;
    private int chipSerial;

    /// <summary>
    /// slotIndex is the target slot, 0..3.
    /// </summary>
    public void SetSelfData(string chipName, int slotIndex)
    {
        chipSerial = slotIndex;
        var config = ChipConfig.GetChipConfig(chipName);
        icon.sprite = config.chipSprite;
        selfName = chipName;
        var chipLocalityData = ChipLocalityData.GetLocalityData(config.chipKey);
        propertyLabel.text = config.addPropertyLabel;
        // A percent sign is appended only when the per-level increment is exactly 1.
        var percentage = config.upgradeProperty == 1 ? "%" : "";
        // The bonus grows linearly with level as base + increment x (level - 1); e.g. base 5,
        // increment 1, level 3 gives "+7%".
        addLabel.text = "+" + (config.addBaseProperty + config.upgradeProperty * (chipLocalityData.level - 1)).ToString() + percentage;
    }

    public void ChangeClick()
    {
        var chipUseData = ChipUseData.GetChipUseData();
        if (chipUseData.chip1Name == selfName)
        {
            chipUseData.chip1Name = "";
        }
        else if (chipUseData.chip2Name == selfName)
        {
            chipUseData.chip2Name = "";
        }
        else if (chipUseData.chip3Name == selfName)
        {
            chipUseData.chip3Name = "";
        }
        else if (chipUseData.chip4Name == selfName)
        {
            chipUseData.chip4Name = "";
        }

        switch (chipSerial)
        {
            case 0:
                chipUseData.chip1Name = selfName;
                break;
            case 1:
                chipUseData.chip2Name = selfName;
                break;
            case 2:
                chipUseData.chip3Name = selfName;
                break;
            case 3:
                chipUseData.chip4Name = selfName;
                break;
        }

        ChipUseData.SetChipUseData(chipUseData);

        BridaRa.EventManager.Broadcast(GameUIEvent.ChangeChip, selfName);
    }
}
