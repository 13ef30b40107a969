/*
 * Dialog for buying stamina, either with diamonds or by watching a video; the amount per exchange
 * comes from the current VIP level's config. RefreshUi runs on each enable and shows the current
 * and next VIP amounts and stamina caps. It also sets staminaNumber, which both exchange handlers
 * use.
 */
using BridaRa;
using BridaRa.Dialog;
using TMPro;
using UnityEngine;

public class StaminaGetView : DialogBase
{
    [HideInInspector]
    public int needDiamond = 100;
    [HideInInspector]
    public int staminaNumber;

    public TextMeshProUGUI currentAddStaminaLabel;
    public TextMeshProUGUI vipAddStaminaLabel;
    public TextMeshProUGUI needDiamondLabel;
    public GameObject staminaPrototype;

    public TextMeshProUGUI currentUp;
    public TextMeshProUGUI vipUp;
    public TextMeshProUGUI nextVipLabel1;
    public TextMeshProUGUI nextVipLabel2;

    private void OnEnable()
    {
        RefreshUi();
    }

    private void RefreshUi()
    {
        var level = GamePlayerData.GetVipLevel();
        var vipData = VipConfig.GetVipLevelData(level);
        staminaNumber = vipData.staminaExchangeCount;
        currentAddStaminaLabel.text = "+" + staminaNumber.ToString();
        // Reads the config for level + 1 to show what the next VIP level would give per exchange.
        vipAddStaminaLabel.text = "+" + VipConfig.GetVipLevelData(level + 1).staminaExchangeCount.ToString();
        needDiamondLabel.text = needDiamond.ToString();

        // The stamina cap rises by vipUpgrade per VIP level above 1; e.g. level 3 gives 2 x
        // vipUpgrade + baseStamina, and the next level's cap shown below is that plus vipUpgrade.
        var levelCurrentUp = (GamePlayerData.GetVipLevel() - 1) * StaminaMange.vipUpgrade + StaminaMange.baseStamina; 
        currentUp.text = levelCurrentUp.ToString();
        vipUp.text = "上限" + (levelCurrentUp + StaminaMange.vipUpgrade).ToString();
        nextVipLabel1.text = "V" + (level + 1).ToString();
        nextVipLabel2.text = "V" + (level + 1).ToString();
    }

    public void OnDiamondExchangeStaminaClick()
    {
        if (GamePlayerData.GetDiamond() >= needDiamond)
        {
            var maxStamina = (GamePlayerData.GetVipLevel() - 1) * StaminaMange.vipUpgrade + StaminaMange.baseStamina;
            var currentStamina = GamePlayerData.GetStamina();
            // Nothing is bought when stamina is already at or above the cap.
            if (maxStamina > currentStamina)
            {
                var count = staminaNumber;
                // The grant is clipped so stamina ends at the cap; e.g. cap 100, current 95,
                // exchange amount 20 adds 5.
                if (currentStamina + count > maxStamina)
                {
                    count = maxStamina - currentStamina;
                }
                // The exchange costs needDiamond.
                GamePlayerData.AddDiamond(-needDiamond);
                GamePlayerData.AddStamina(count);
                EventManager.Broadcast(GameUIEvent.StaminaFlyEffect, staminaPrototype.transform.position, staminaPrototype);
                CloseView();
            }
            else
            {
                Toast.Show("体力已满");
            }
        }
        else
        {
            Toast.Show("钻石不足");
        }
    }

    public void OnVideoExchangeStaminaClick()
    {
        VideoManger.OpenVideo(() =>
        {
            GamePlayerData.AddStamina(staminaNumber);
            EventManager.Broadcast(GameUIEvent.StaminaFlyEffect, staminaPrototype.transform.position, staminaPrototype);
            CloseView();
        });
    }
}
