/*
 * Sets this unit's hit points from the main player's level, as HpBase plus level times HpIncrease,
 * when enabled and again whenever the player respawns.
 */
using System;
using TDSTK;
using UnityEngine;

public class OverrideUnitHPByPlayerLevel : MonoBehaviour
{
    public float HpBase = 50;
    public float HpIncrease = 10;
    private Unit _unit;

    private void Awake()
    {
        _unit = GetComponent<Unit>();
        if (!_unit)
        {
            Debug.LogError("未及配置Unit组件");
        }
    }

    private void OnEnable()
    {
        TDS.OnPlayerRespawned += OnPlayerRespawned;
        UpdateHitPoint();
    }

    private void OnDisable()
    {
        TDS.OnPlayerRespawned -= OnPlayerRespawned;
    }

    private void OnPlayerRespawned(UnitPlayer player)
    {
        // With the defaults, level 3 gives 50 + 3 × 10 = 80 HP, which replaces the current value.
        float updateHp = HpBase + player.level * HpIncrease;
        _unit.OverrideHitPoint(updateHp, OverrideMode.Replace);
    }


    void UpdateHitPoint()
    {
        UnitPlayer player = GameManager.GetMainPlayer();
        if (!player)
        {
            return;
        }
        OnPlayerRespawned(player);
    }
}
