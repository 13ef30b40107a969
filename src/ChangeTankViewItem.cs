/*
 * Fills one row of the tank picker and turns its button presses into events for ChangeTankView.
 * SetData either shows a blank placeholder or reads the tank's config, saved level, combat value
 * and slot role. The change button closes the picker on the slot's current tank and requests a
 * swap to this tank on any other row.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaRa;
using TMPro;


public class ChangeTankViewItem : MonoBehaviour
{
    public TextMeshProUGUI tankName;
    public TextMeshProUGUI tankCombat;

    public TextMeshProUGUI tankLevel;

    public Image generalAttackImage;

    public Image ultimateSkill;

    public Image changeButtonImage;
    public Sprite changeButtonCommon;
    public Sprite changeButtonCurrent;

    public TextMeshProUGUI changeButtonText;

    /// <summary>
    /// True when this row is the slot's current tank; it decides which event ChangeButtonClick
    /// sends.
    /// </summary>
    private bool _isNow;

    /// <summary>
    /// The config name, used for slot comparisons and events; the saved level is read by tankKey
    /// instead.
    /// </summary>
    private string _tankName;
    public Image rarityImage;
    public Sprite commonSprite;
    public Sprite braveSprite;
    public Sprite epicSprite;
    public Sprite legendSprite;

    public GameObject officerRoot;
    public TextMeshProUGUI officerText;
    public Image officerImage;
    public Sprite officerCombatSprite;
    public Sprite officerAdjutantSprite;

    public Image roleHead;
    public Sprite commonRoleHead;
    public Sprite braveRoleHead;
    public Sprite epicRoleHead;
    public Sprite legendRoleHead;

    public GameObject showPreviewRoot;

    public GameObject blankRoot;

    public GameObject dischargeRoot;


    public void SetData(TankConfigItem tankConfigItem, string currentTank, bool blank)

    {
        // Hidden first, so blank rows and rows that fail the check at the end never show it.
        dischargeRoot.SetActive(false);

        // Blank rows return before any config field is read, so _tankName stays unset.
        if (blank)
        {
            CommonFunction.RemoveAllChildNode(showPreviewRoot.transform);

            blankRoot.SetActive(true);
            return;
        }

        generalAttackImage.sprite = tankConfigItem.generalAttackIcon1;
        ultimateSkill.sprite = tankConfigItem.ultAttackIcon;
        tankName.text = tankConfigItem.shopName;

        _tankName = tankConfigItem.name;

        TankLocalityData tankLocalityData = TankLocalityData.GetLocalityData(tankConfigItem.tankKey);


        tankLevel.text = tankLocalityData.level.ToString();

        tankCombat.text = "战斗力:" + TankManage.GetTankCombatCapability(tankConfigItem.name);

        if (currentTank == tankConfigItem.name)
        {
            changeButtonText.text = "当前";
            _isNow = true;
            changeButtonImage.sprite = changeButtonCurrent;

        }
        else
        {
            changeButtonText.text = "更换";
            _isNow = false;
            changeButtonImage.sprite = changeButtonCommon;

        }

        // Trait values outside these four leave the prefab's sprites in place.
        switch (tankConfigItem.tankTrait)
        {
            case TankTrait.Common:
                rarityImage.sprite = commonSprite;
                roleHead.sprite = commonRoleHead;

                break;
            case TankTrait.Brave:
                rarityImage.sprite = braveSprite;
                roleHead.sprite = braveRoleHead;

                break;
            case TankTrait.Epic:
                rarityImage.sprite = epicSprite;
                roleHead.sprite = epicRoleHead;


                break;
            case TankTrait.Legend:
                rarityImage.sprite = legendSprite;
                roleHead.sprite = legendRoleHead;


                break;
        }

        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();


        // Main is tested first, so a name held as main shows the main badge even if an assistant
        // slot also holds it.
        if (_tankName == tankUnlockData.mainOfficerTankName)
        {
            officerRoot.SetActive(true);
            officerText.text = "出战";
            officerImage.sprite = officerCombatSprite;
        }
        else if(_tankName == tankUnlockData.leftAssistantOfficerTankName || _tankName == tankUnlockData.rightAssistantOfficerTankName)
        {
            officerRoot.SetActive(true);
            officerText.text = "副官";
            officerImage.sprite = officerAdjutantSprite;
        }
        else
        {
            officerRoot.SetActive(false);

        }
               // The old preview is removed before spawning, so only this tank's model stays under
               // the root.
               CommonFunction.RemoveAllChildNode(showPreviewRoot.transform);

        TankManage.SpawnSkinPreview(showPreviewRoot, _tankName);

        // Discharge is offered only on the current tank's row, and only when its name differs from
        // TankManage.GetTankCombatId(); ChangeTankView.DischargeTank clears only the assistant
        // slots.
        if(_isNow)
        {
            if(_tankName != TankManage.GetTankCombatId())
            {
                dischargeRoot.SetActive(true);

            }
        }



    }

    public void ChangeButtonClick()
    {

        if (_isNow)
        {

            // The current tank was tapped, so the picker closes without any change.
            EventManager.Broadcast(GameUIEvent.CloseChangeTank);

        }
        else
        {
            EventManager.Broadcast(GameUIEvent.ChangeTankOfficer, _tankName);
        }

    }

    public void DischargeButtonClick()
    {
        EventManager.Broadcast(GameUIEvent.DischargeTank);
    }

  



}
