/*
 * A chip slot in the tank view, with index 0 to 3. SetData reads which chip the saved equipment
 * holds in that slot, shows its sprite, and picks a background for an empty, filled or locked
 * slot. A slot unlocks once the player's level reaches five times its index. Clicking an unlocked
 * slot opens the chip-change dialog with the slot index as its data.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BridaRa;

public class TankExplainChipItem : MonoBehaviour
{
    public Image chipBgImage;
    public Sprite addChip;
    public Sprite notUnlockChip;
    public Sprite commonChip;

    public Image chipImage;

    private bool _isUnlock;
    private int _serial;

    private string _useChipName = "";

    public GameObject changeChipPrefab;

    public void SetData(int chipSerial)
    {
        var chipUseData = ChipUseData.GetChipUseData();
        switch (chipSerial)
        {
            case 0:
                _useChipName = chipUseData.chip1Name;
                break;
            case 1:
                _useChipName = chipUseData.chip2Name;
                break;
            case 2:
                _useChipName = chipUseData.chip3Name;
                break;
            case 3:
                _useChipName = chipUseData.chip4Name;
                break;
        }
        // An empty name means the slot holds no chip, so the chip image is hidden.
        if (_useChipName == "")
        {
            chipImage.gameObject.SetActive(false);
        }
        else
        {
            chipImage.gameObject.SetActive(true);
            var config = ChipConfig.GetChipConfig(_useChipName);
            chipImage.sprite = config.chipSprite;
            chipImage.SetNativeSize();
            chipImage.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        var level = GamePlayerData.GetLevel();
        // Slot 0 is unlocked at any nonnegative level; e.g. slot 2 needs level 10.
        _isUnlock = level >= chipSerial * 5;
        _serial = chipSerial;
        if (_isUnlock)
        {
            if (_useChipName == "")
            {
                chipBgImage.sprite = addChip;
            }
            else
            {
                chipBgImage.sprite = commonChip;
            }
        }
        else
        {
            chipBgImage.sprite = notUnlockChip;
        }
    }

    public void ChangeChipClick()
    {
        if (_isUnlock)
        {
            var chipUnlockData = ChipUnlockData.GetChipUnlockData();
            // The change dialog is not opened when no chips are unlocked, since it would have no
            // rows.
            if (chipUnlockData.chipUnlockList.Count <= 0)
            {
                BridaRa.Toast.Show("暂无芯片");
                return;
            }

            // The slot index is boxed as object so ChangeChipView can read it through GetData and
            // cast it back to int.
            BridaRa.Dialog.DialogManager.OpenDialogWithData(changeChipPrefab, (object)_serial,
                _ => { },
                new BridaRa.Dialog.DialogManager.Option
                {
                    showPopupAnim = true,
                    hideBlackMask = false
                });
        }
        else
        {
            BridaRa.Toast.Show("第" + (_serial * 5).ToString() + "关解锁");
        }
    }
}
