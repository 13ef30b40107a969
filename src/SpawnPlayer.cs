/*
 * Spawns the main player tank and its wingmen when the scene starts, and enables each respawned
 * player's agent through TDS.OnPlayerRespawned. Outside devMode the tank comes from TankManage's
 * combat ID, with its level always set and HP, attack and speed replaced only where the override
 * flags ask. devMode instead picks a tank by the index saved in PlayerPrefs. Wingmen come from
 * saved stage data when it exists, otherwise from TankManage's list.
 */
using DefaultNamespace;
using GameMode;
using System.Collections.Generic;
using TDSTK;
using UnityEngine;
using BridaRa;

public class SpawnPlayer : MonoBehaviour
{
	[Header("生成延时")]
    public float spawnDelay = .5f;
	[Header("覆盖玩家血量")]
	public bool overridePlayerHP = false;
	[Header("覆盖玩家攻击力")]
	public bool overridePlayerAttack = false;
	[Header("覆盖玩家移动速度")]
	public bool overridePlayerMoveSpeed = false;
	public bool devMode = false;

	void OnEnable()
	{
		TDS.OnPlayerRespawned += onPlayerSpawned;
	}
	void OnDisable()
	{
		TDS.OnPlayerRespawned -= onPlayerSpawned;
	}

	void Start()
	{
		SpawnOnload();
	}


	private void SpawnOnload()
	{
		UnitPlayer player = null;

		//开发模式下创建开发测试坦克
		if (devMode)
		{
			// PlayerPrefs.GetInt returns 0 when the key is absent, so the first player index is
			// used.
			player = UnitPlayerManager.GetPlayerByIndex(PlayerPrefs.GetInt("currentTank"));
		}
		else
		{
			var tankCombatId = TankManage.GetTankCombatId();
			player = UnitPlayerManager.GetPlayerByID(tankCombatId);
			player.level = TankManage.GetTankLevel(tankCombatId);
			if(overridePlayerHP)
				player.OverrideHitPoint(TankManage.GetTankBlood(tankCombatId), OverrideMode.Replace);
			if(overridePlayerAttack)
				player.multiply = TankManage.GetTankAttack(tankCombatId);
			if (overridePlayerMoveSpeed)
				player.moveSpeed = TankManage.GetTankMoveSpeed(tankCombatId);
		}
		if (player != null)
		{
			GameManager.SpawnMainPlayer(player, gameObject.transform , spawnDelay, true);
		}
		// Wingmen are added even when no main player was found.
		SpawnWingmen();
	}

	private void SpawnWingmen()
	{
		StagePlayerData playerData = StageDataManager.GetPlayerData();
		if (playerData==null)
		{
			// Without stage data, wingmen come from TankManage's adjutant list and their hit
			// points are not changed here.
			List<string> idList = TankManage.GetAdjutantTankIdList();
			foreach (var id in idList)
			{
				UnitPlayerManager.AddTank(id);
			}
		}
		else
		{
			var wingmanNumber = playerData.WingmanList.Count;
			for (int i = 0; i < wingmanNumber; i++)
			{
				var data = playerData.WingmanList[i];
				UnitPlayerManager.AddTank(data.Name);
				Debug.Log("生成副官："+data.Name);
				// Each wingman's saved Hp is written to the unit at the same index right after
				// that wingman is added.
				UnitPlayerManager.GetWingManByIndex(i).GetComponent<UnitPlayer>().hitPoint = data.Hp;
			}
		}
	}

	private void onPlayerSpawned(UnitPlayer player)
	{
		player.SetAgentEnable();
	}
}
