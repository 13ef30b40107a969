using System.Collections.Generic;
using BridaRa;
using DefaultNamespace;
using GameMode;
using TDSTK;
using UnityEngine;
using Xunit;

public class BattleCoreTests
{
	// A battle without a scene: a GameManager (shots pass each other, no objective reached), the player roster, then units from views.
	static void NewGameManager()
	{
		new GameObject("UnitPlayerManager").AddComponent<UnitPlayerManager>();
		var go = new GameObject("GameManager");
		go.SetActive(false);
		go.AddComponent<DamageTable>();
		var gm = go.AddComponent<GameManager>();
		gm.gameMode = GameModeType.Stage;
		gm.playerLife = 2;
		gm.shootObject = false;
		gm.objective = go.AddComponent<ObjectiveTracker>();
		gm.objective.killTarget = 99;
		go.SetActive(true);
		GameManager.ResumeGame();
	}

	static UnitPlayer Battle(string tank)
	{
		Play.Start(null);
		NewGameManager();
		GameManager.SpawnMainPlayer(Resources.Load<GameObject>("Prefabs/Tanks/" + tank).GetComponent<UnitPlayer>());
		Play.Wait(0.06f);
		return GameManager.GetMainPlayer();
	}

	static UnitAI Enemy(string view, float x, float z, bool held = false)
	{
		var unit = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Enemies/" + view), new Vector3(x, 0, z), Quaternion.identity).GetComponent<UnitAI>();
		if (held)
		{
			unit.SetBaseHitPoint(100000);
			unit.ApplyEffect(new Effect { stun = true, duration = 100 });
		}
		return unit;
	}

	static Weapon WeaponView(string name) => Resources.Load<GameObject>("Prefabs/Weapons/" + name).GetComponent<Weapon>();

	[Fact]
	public void WeaponFiresAtTheAimedTargetScaledByMultiplyAndKeepsCooldownClipAndReload()
	{
		var player = Battle("tank3");
		GameManager.SetEnableAutoFire(false);
		var enemy = Enemy("enemy1", 0, 10);
		var fails = new List<FireState>();
		TDS.OnFireFail += (unit, g, state) => { if (unit == player) fails.Add(state); };
		var gun = player.weaponGroups[0];

		player.FireToNearestUnit();
		player.FireToNearestUnit();
		Assert.Equal(new[] { FireState.CoolDown }, fails);
		Assert.Equal(29, gun.GetCurrentClip());
		Play.Wait(0.5f);
		// Three repeats from two shoot points, 0.08-0.12 each times multiply 100; the enemy's one bullet 8-12 times 1.
		Assert.InRange(300 - enemy.hitPoint, 48, 72);
		Assert.InRange(2000 - player.hitPoint, 8, 12);

		enemy.SetBaseHitPoint(100000);
		for (int i = 0; i < 29; i++)
		{
			Play.Wait(0.22f);
			gun.FireWeapon(enemy);
		}
		Assert.Equal(0, gun.GetCurrentClip());
		Play.Wait(0.22f);
		gun.FireWeapon(enemy);
		Assert.Equal(FireState.OutOfAmmo, fails[^1]);
		Assert.True(gun.Reloading());
		Play.Wait(1.5f);
		Assert.Equal(30, gun.GetCurrentClip());
		Assert.Equal(-1, gun.GetAmmo());

		gun.FireWeapon(enemy);
		Play.Wait(0.22f);
		player.Reload();
		gun.FireWeapon(enemy);
		Assert.Equal(FireState.Reloading, fails[^1]);

		// The pool hands the player's spent bullets to the enemy, and they hit the player.
		float hp = player.hitPoint;
		Play.Wait(3);
		Assert.True(player.hitPoint < hp);
	}

	[Fact]
	public void EachShootObjectKindDealsItsDamageThenReturnsToThePoolAndIsReused()
	{
		var player = Battle("tank3");
		GameManager.SetEnableAutoFire(false);
		UnitAI a = Enemy("enemy1", 0, 10, true), b = Enemy("enemy1", 3, 10, true), c = Enemy("enemy1", -6, 10, true);
		// Damage to a per fire (times multiply 100): the missile splits into point strikes on b and c; the mortar's
		// shell lands and leaves a blast (collider kind) whose area damage reaches b, 3 away, at a quarter.
		var kinds = new (string weapon, System.Type kind, float min, float max)[]
		{
			("tank3_gun", typeof(SimpleShootObject), 16, 24), ("missile_pod", typeof(HomingShootObject), 30, 30),
			("beam_gun", typeof(BeamShootObject), 20, 40), ("seeker_pod", typeof(NavShootObject), 50, 50),
			("mortar", typeof(ParabolaShootObject), 2000, 2000),
		};
		foreach (var k in kinds)
		{
			player.weaponGroups[0].AddWeapon(WeaponView(k.weapon), true);
			ShootObjectBase first = null;
			for (int n = 0; n < 2; n++)
			{
				float ha = a.hitPoint, hb = b.hitPoint, hc = c.hitPoint;
				player.FireToNearestUnit();
				var shot = Play.Find<ShootObjectBase>();
				Assert.IsType(k.kind, shot);
				Assert.True(n == 0 || shot == first, k.weapon + " reuses its pooled shot");
				first = shot;
				Play.Wait(1.2f);
				Assert.Null(Play.Find<ShootObjectBase>());
				Assert.InRange(ha - a.hitPoint, k.min, k.max);
				if (k.weapon == "missile_pod") Assert.Equal((30f, 30f), (hb - b.hitPoint, hc - c.hitPoint));
				if (k.weapon == "mortar") Assert.InRange(hb - b.hitPoint, 450, 550);
			}
		}
		// The bullet's MMFeedbacks and the missile's MMF_Player each spawn their hit effect from the pool where it hit.
		Assert.Contains(Engine.FindAll<ParticleSystem>(true), p => p.name.StartsWith("hit") && p.transform.position.z > 5);
		Assert.Contains(Engine.FindAll<ParticleSystem>(true), p => p.name.StartsWith("spark") && p.transform.position.z > 5);
	}

	[Fact]
	public void AUnitAtZeroHitPointsIsDestroyedOnce()
	{
		var player = Battle("tank3");
		var enemy = Enemy("enemy1", 0, 10);
		int destroyed = 0, playerDestroyed = 0;
		EventManager.AddListener(GameEvent.UnitDestroyed, () => destroyed++);
		TDS.OnPlayerDestroyed += p => playerDestroyed++;
		Play.Wait(0.1f);
		Assert.Equal(1, UnitTracker.GetUnitCount());
		// Found by a layer mask, as the AI finds the player, with the line of sight clear up to it.
		Assert.Same(enemy, UnitTracker.GetNearestHostileUnit(player.transform.position, 20, 1 << TDS.GetLayerAIUnit()));

		// Auto fire kills it; the shots still in flight find it dead.
		Play.Wait(3);
		Assert.Equal(1, destroyed);
		Assert.False(enemy);
		Assert.Equal(0, UnitTracker.GetUnitCount());

		var kill = new AttackInstance(enemy, new AttackStats { damageMin = 5000, damageMax = 5000 });
		player.ApplyAttack(kill);
		player.ApplyAttack(kill);
		Assert.Equal(1, playerDestroyed);
		Assert.Equal(1, GameManager.GetPlayerLife());
		Assert.False(player.gameObject.activeSelf);
	}

	[Fact]
	public void EffectsLastTheirTimeStunHoldsPartsAndATemporaryWeaponStandsInForItsTime()
	{
		var player = Battle("tank3");
		var enemy = Enemy("enemy2", 0, 30);
		var radar = enemy.transform.Find("radar");
		var stun = EffectDB.CloneItem(EffectDB.GetEffectIndex(0));
		enemy.ApplyEffect(stun);
		Play.Wait(0.1f);
		float yaw = radar.localEulerAngles.y;
		Play.Wait(1.5f);
		Assert.True(enemy.IsStunned());
		Assert.Equal(yaw, radar.localEulerAngles.y);
		Play.Wait(0.5f);
		Assert.False(enemy.IsStunned());
		Assert.NotEqual(yaw, radar.localEulerAngles.y);

		stun = EffectDB.CloneItem(EffectDB.GetEffectIndex(0));
		enemy.ApplyEffect(stun);
		Assert.True(enemy.IsStunned());
		stun.duration = -1;
		Assert.False(enemy.IsStunned());

		var group = player.weaponGroups[0];
		var gun = group.weaponItems[0].weapon;
		group.AddWeapon(WeaponView("beam_gun"), false, true, 2);
		Assert.True(group.UsingTemporaryWeapon());
		Assert.False(gun.gameObject.activeSelf);
		player.FireToNearestUnit();
		Assert.NotNull(Play.Find<BeamShootObject>());
		Play.Wait(2.1f);
		Assert.False(group.UsingTemporaryWeapon());
		Assert.True(gun.gameObject.activeSelf);
	}

	[Fact]
	public void GameManagerCountsGainsLivesRespawnsWingmenAndClearsTrackersOnANewLevel()
	{
		var player = Battle("tank3");
		var kill = new AttackInstance(player, new AttackStats { damageMin = 5000, damageMax = 5000 });
		UnitAI e1 = Enemy("enemy1", 0, 30), e2 = Enemy("enemy2", 5, 30);
		Play.Wait(0.1f);
		e1.ApplyAttack(kill);
		e2.ApplyAttack(kill);
		Assert.Equal((30, 13, 1, 1), (GameManager.GetScore(), GameManager.GetGold(), GameManager.GetDiamond(), GameManager.GetFragment()));

		// A life lost: the respawn comes a second later at the first spawn's point, full again.
		player.transform.position = new Vector3(4, 0, 4);
		player.ApplyAttack(new AttackInstance(e1, kill.aStats));
		Play.Wait(0.9f);
		Assert.False(GameManager.GetMainPlayer().gameObject.activeSelf);
		Play.Wait(0.2f);
		var respawned = GameManager.GetMainPlayer();
		Assert.True(respawned.gameObject.activeSelf);
		Assert.Equal((Vector3.zero, 2000f, 1), (respawned.transform.position, respawned.hitPoint, GameManager.GetPlayerLife()));

		// A wingman takes over a dead main player where it stands, and no life is lost.
		UnitPlayerManager.AddTank("tank1");
		Play.Wait(0.5f);
		var wingman = UnitPlayerManager.GetWingManByIndex(0);
		var spot = wingman.transform.position;
		respawned.ApplyAttack(new AttackInstance(e1, kill.aStats));
		Play.Wait(0.1f);
		var main = GameManager.GetMainPlayer();
		Assert.Equal((0, 1, "tank1(Clone)"), (UnitPlayerManager.GetWingManCount(), GameManager.GetPlayerLife(), main.name));
		Assert.Equal(spot, main.transform.position);
		Assert.False(wingman);

		// The last life lost ends the game as a loss.
		bool? won = null;
		TDS.OnGameOver += w => won = w;
		main.ApplyAttack(new AttackInstance(e1, kill.aStats));
		Play.Wait(1.6f);
		Assert.Equal((0, false), (GameManager.GetPlayerLife(), won));

		Enemy("enemy1", 0, 30);
		Play.Wait(0.1f);
		Assert.Equal(1, UnitTracker.GetUnitCount());
		Object.Destroy(GameManager.GetInstance().gameObject);
		Engine.Step();
		NewGameManager();
		Assert.Equal(0, UnitTracker.GetUnitCount());
	}
}
