/*
 * Shows a boss health bar split into stacked bars of hpPerBar hit points each. The boss is taken
 * as the first unit in the unit tracker and cached. Each UnitApplyAttack event for that unit plays
 * a hit feedback and passes the bar count and current bar fill to BossProgress, and a won GameOver
 * empties the display.
 */
using System;
using UnityEngine;
using TDSTK;
using UnityEngine.UI;
using BridaRa;
using Slider = UnityEngine.UI.Slider;
using MoreMountains.Feedbacks;
using TMPro;

public class BossHP : MonoBehaviour
{
	[Header("Boss HP 进度条每条进度的血量值")]
	public int hpPerBar = 100;
	[Header("Boss HP 进度条")]
	public BossProgress bossProgress;
	public MMFeedbacks hpDecreaseFeedback;

	private UnitAI _boss;
	private float _cacheHP;
	private void start()
	{
		var boss = GetBoss();
		if (boss != null)
		{
			_cacheHP = boss.hitPoint;
			bossProgress.RefreshProgressBar(GetHPValue(boss.hitPoint), GetHPCount(boss.hitPoint));
		}
	}

	private void OnEnable()
	{
		EventManager.AddListener<Unit>(GameEvent.UnitApplyAttack, onApplyAttack);
		EventManager.AddListener<bool>(GameEvent.GameOver,onGameOver);
	}
	private void OnDisable()
	{
		EventManager.RemoveListener<Unit>(GameEvent.UnitApplyAttack, onApplyAttack);
		EventManager.RemoveListener<bool>(GameEvent.GameOver, onGameOver);
	}

	private void onGameOver(bool won)
	{
		if (won) 
		{
			// Passing 0 gives zero bars and an empty fill.
			bossProgress.RefreshProgressBar(GetHPValue(0), GetHPCount(0));
		}
	}

	private void onApplyAttack(Unit unit)
	{
		if (!(unit is UnitAI boss))
			return;
		// Only attacks on the cached boss update the bar; other AI units are ignored.
		if (boss != GetBoss())
		{
			return;
		}
		hpDecreaseFeedback.PlayFeedbacks();
		bossProgress.RefreshProgressBar(GetHPValue(boss.hitPoint), GetHPCount(boss.hitPoint));
	}
	
	private UnitAI GetBoss()
	{
		if (_boss == null && UnitTracker.GetUnitCount() > 0)
		{
			// Takes whichever unit is first in the tracker's list; if it is not a UnitAI the cast
			// yields null and the lookup runs again on the next call.
			_boss = UnitTracker.GetAllUnitList()[0] as UnitAI;	
		}
		return _boss;
	}

	private int GetHPCount(float hitPoint)
	{
		// Bars still holding health, rounded up: 250 HP with 100 per bar gives 3, and 0 HP gives
		// 0.
		return (int) Math.Ceiling(hitPoint / hpPerBar);
	}

	private float GetHPValue(float hitPoint)
	{
		// Fill of the current bar: 250 HP gives 0.5. An exact multiple such as 200 gives a full
		// current bar, as the count above still holds it; 0 HP gives an empty one.
		float rest = hitPoint % hpPerBar;
		return (rest == 0 && hitPoint > 0 ? hpPerBar : rest) / hpPerBar;
	}

	private bool isHpChange(UnitAI boss)
	{
		// Reports whether the hit points differ from the cached value, updating the cache when
		// they do.
		if (_cacheHP == boss.hitPoint)
		{
			return false;
		}
		else
		{
			_cacheHP = boss.hitPoint;
			return true;
		}
	}
}
