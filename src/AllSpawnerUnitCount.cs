/*
 * Tracks stage progress for the HUD. A coroutine polls the unit spawners once a second until their
 * combined unit total is nonzero, and each UnitDestroyed event then adds a kill and redraws the
 * text and slider. StartSpawnWave events relabel the wave counter on their own. Kills counted
 * before the total is known are kept and shown once it arrives.
 */
using System.Collections;
using System.Collections.Generic;
using TDSTK;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using BridaRa;

public class AllSpawnerUnitCount : MonoBehaviour
{
    public TextMeshProUGUI unitCount;
    public string countDescription;
    public Slider stageProgress;
    public TextMeshProUGUI waveCount;
    private int _total;
    private int _killed;

    private void Awake()
    {
        StartCoroutine(GetUnitTotal());
    }

    private void OnEnable()
    {
        EventManager.AddListener(GameEvent.UnitDestroyed,onUnitDestroyed);
        EventManager.AddListener<int>(GameEvent.StartSpawnWave, OnWaveSpawn);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener(GameEvent.UnitDestroyed,onUnitDestroyed);
        EventManager.RemoveListener<int>(GameEvent.StartSpawnWave, OnWaveSpawn);
    }
    private void RefreshProgress()
    {
        // Until the total is known nothing is drawn, which also keeps the slider division below
        // from dividing by zero.
        if (_total == 0)
            return;
        int count = _total - _killed;
        if (unitCount)
        {
            // Shows the total, then the remaining count: with 20 units and 5 killed, the
            // description is followed by "20/15".
            unitCount.text = countDescription + _total.ToString() + "/" + count.ToString();
        }
        if (stageProgress)
        {
            // Fraction killed: 5 of 20 gives 0.25.
            stageProgress.value = (float)_killed / (float)_total;
        }
    }
    private void onUnitDestroyed()
    {
        _killed++;
        RefreshProgress();
    }

    private int GetUnitCount()
    {
        var spawnerList = UnitSpawnerTracker.GetAllSpawnerList();
        int count = 0;
        foreach (var spawner in spawnerList)
        {
            count += spawner.GetKillCount();
        }
        return _total - count;
    }

    IEnumerator GetUnitTotal()
    {
        // Polls until some spawner reports units; if none ever does, the coroutine keeps waiting.
        while (_total == 0)
        {
            yield return new WaitForSeconds(1);
            var spawnerList = UnitSpawnerTracker.GetAllSpawnerList();
            int count = 0;
            foreach (var spawner in spawnerList)
            {
                count += spawner.GetTotalUnits();
            }
            _total = count;
            if (_total != 0)
            {
                RefreshProgress();
                break;
            }
        }
    }

    private void OnWaveSpawn(int wave)
    {
        if (waveCount != null)
        {
            // The incoming wave index is shown plus one, so 0 is displayed as wave 1.
            wave += 1;
            waveCount.text = "第"+wave+"波";
        }
    }
}
