/*
 * Drives the battle scenes end to end: each test starts a scene, advances time with Play.Wait or
 * single frames with Engine.Step, and then reads the static managers and scene objects.
 * WaitForEnemy and GameOvers only mean something once Battle or Play.Start has the scene running.
 * Player.multiply is the lever most tests pull: 0 leaves hits harmless, and 1000 is set wherever
 * enemies must die within the waits that follow.
 */
using System.Collections.Generic;
using System.Linq;
using BridaRa;
using BridaRa.Dialog;
using DefaultNamespace;
using TDSTK;
using TWC;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Read anew on every access, so after a scene reload, as in the stage test, it gives the newly
	/// spawned tank.
	/// </summary>
	static UnitPlayer Player => GameManager.GetMainPlayer();

	// The battle scene with the main tank shown (it appears after SpawnPlayer's half-second delay).
	static void Battle(string scene, System.Action beforeScene = null)
	{
		Play.Start(scene, beforeScene);
		Play.Wait(0.6f);
	}

	static UnitAI WaitForEnemy()
	{
		while (UnitTracker.GetUnitCount() == 0) Engine.Step();
		// Steps one frame at a time, with no limit, until the tracker holds a unit. The cast takes
		// the first tracked unit to be a UnitAI.
		return (UnitAI)UnitTracker.GetAllUnitList()[0];
	}

	static List<bool> GameOvers()
	{
		var results = new List<bool>();
		// Each GameOver event appends its bool, so a list equal to { true } means exactly one win.
		// An empty list together with IsGameOver means the game ended without that event.
		EventManager.AddListener<bool>(GameEvent.GameOver, results.Add);
		return results;
	}

	[Fact]
	public void HomeStartWithFiveStaminaSpendsThemAndLoadsTheRoad()
	{
		Play.Start("DemoUI");
		// AddStamina takes a delta, so this sets the stamina to exactly 5 whatever it was: from 30
		// it adds -25.
		GamePlayerData.AddStamina(5 - GamePlayerData.GetStamina());
		Play.Call("HomePlayManage.BeginGameClick");
		Engine.Step();
		Assert.Equal(0, GamePlayerData.GetStamina());
		Assert.Equal(new[] { "DemoUI", "EndlessRoad" }, Play.AskedScenes);
	}

	[Fact]
	public void HomeStartWithLessStaminaRefusesAndStaysWhileBossModeNeedsNone()
	{
		Play.Start("DemoUI");
		GamePlayerData.AddStamina(4 - GamePlayerData.GetStamina());
		Play.Call("HomePlayManage.BeginGameClick");
		Play.Wait(0.5f);
		Assert.Contains("体力不足", Play.Show());
		Assert.Equal(4, GamePlayerData.GetStamina());
		Assert.Equal(new[] { "DemoUI" }, Play.AskedScenes);
		Play.Click("BossButton");
		Engine.Step();
		Assert.Equal(new[] { "DemoUI", "Boss" }, Play.AskedScenes);
	}

	[Fact]
	public void MatchingBuildsARandomMapThenClosesShowsTheControlsAndPlays()
	{
		// Assert.Matches is a regex search, so the name need only contain map1 or map2. At 0.2 s
		// the view is mid-match. The game reports playing only when matching has ended, with the
		// labels at success and 100%.
		Play.Start("Waves");
		Engine.Step();
		var matching = Play.Find<CommonMatchingView>();
		Assert.Matches("map[12]", Play.Find<TileWorldCreator>().name);
		Play.Wait(0.2f);
		Assert.Equal("匹配中", matching.matchingLabel.text);
		Assert.NotEqual("0%", matching.progressLabel.text);
		Assert.False(GameManager.IsGamePlaying());
		while (!GameManager.IsGamePlaying()) Engine.Step();
		// A tap on the ULT button as the controls show, before the button has found the player, does nothing.
		Play.Click("ULTButton");
		Assert.Equal(("匹配成功", "100%"), (matching.matchingLabel.text, matching.progressLabel.text));
		Assert.NotEmpty(GameObject.Find("ground_layer").GetComponentsInChildren<NavMeshSourceTag>());
		Assert.True(Play.Find<PlayerInput>().gameObject.activeSelf);
		Play.Wait(0.5f);
		Assert.Null(Play.Find<CommonMatchingView>());
		Assert.Equal(0, DialogManager.OpeningDialogCount);
	}

	[Fact]
	public void JoystickMovesAndTurnsTheTankAndBoostSpendsEnergyForSpeed()
	{
		Battle("Waves");
		var stick = Play.Find<PlayerInput>().moveJoystick;
		stick.SetInput(new Vector2(1, 0));
		Play.Wait(0.5f);
		// Stick fully right for 0.5 s gives x between 2.3 and 2.7, about 5 units per second. Yaw
		// 90 means the tank faces +x.
		Assert.InRange(Player.transform.position.x, 2.3f, 2.7f);
		Assert.Equal(90, Player.transform.eulerAngles.y, 1);
		float energy = Player.energy;
		var boost = GameObject.Find("BoostButton");
		EventSystem.Press(boost, Vector2.zero);
		Play.Wait(0.5f);
		EventSystem.Release(Vector2.zero);
		// Boost held for another 0.5 s moves the tank from about 2.5 to about 7.5, roughly 10
		// units per second. It costs 14–16 energy, about 30 per second.
		Assert.InRange(Player.transform.position.x, 7.2f, 7.7f);
		Assert.InRange(Player.energy, energy - 16, energy - 14);
		Assert.Equal(Player.energy / Player.energyFull, boost.GetComponent<Image>().fillAmount, 2);
		stick.SetInput(Vector2.zero);
		Play.Wait(0.2f);
		Assert.Equal(7.5f, Player.transform.position.x, 2);
	}

	// The battle settings' toggles start from the settings and switch touch input and auto-fire.
	[Fact]
	public void WithAutoFireOffOnlyTheFireButtonShootsTheNearestEnemy()
	{
		Battle("Waves");
		var touch = Play.Find<WechatTouchInputOverride>();
		Assert.True(GameObject.Find("Touch").GetComponent<Toggle>().isOn);
		Assert.True(GameObject.Find("AutoShoot").GetComponent<Toggle>().isOn);
		EventSystem.Click(GameObject.Find("Touch"));
		Assert.False(touch.enabled);
		EventSystem.Click(GameObject.Find("Touch"));
		Assert.True(touch.enabled);
		EventSystem.Click(GameObject.Find("AutoShoot"));
		Assert.False(GameManager.EnableAutoFire());
		WaitForEnemy();
		// Damage taken by the enemies together: a shot hits whichever enemy is nearest, and more enemies come.
		float Damage() => UnitTracker.GetAllUnitList().Sum(u => u.hitPointFull - u.hitPoint);
		// Damage() sums missing hit points over all tracked units. With auto-fire off, 0.5 s
		// passes with none. One FireButton click raises the total, and the next 0.5 s leaves it
		// unchanged, so the click fired only once.
		Play.Wait(0.5f);
		Assert.Equal(0, Damage());
		EventSystem.Click(GameObject.Find("FireButton"));
		Play.Wait(0.5f);
		float damage = Damage();
		Assert.True(damage > 0);
		Play.Wait(0.5f);
		Assert.Equal(damage, Damage());
		EventSystem.Click(GameObject.Find("AutoShoot"));
		Play.Wait(0.5f);
		Assert.True(Damage() > damage);
	}

	[Fact]
	public void UltButtonFiresTheUltimateOnlyWhenItsFireStateAllows()
	{
		Battle("Boss");
		var boss = WaitForEnemy();
		Player.multiply = 0;
		var ult = GameObject.Find("ULTButton");
		Assert.Equal(FireState.CanFire, Player.CanULTFire());
		EventSystem.Click(ult);
		Play.Wait(1);
		Assert.Equal(FireState.CoolDown, Player.CanULTFire());
		Assert.False(ult.GetComponent<Joystick>().enabled);
		Assert.InRange(ult.GetComponent<Image>().fillAmount, 0.05f, 0.15f);
		// A tap during cooldown does not restart it: one frame later the remaining cooldown is
		// below the value read before the tap.
		float cd = Player.GetULTCurrentCD();
		EventSystem.Click(ult);
		Engine.Step();
		Assert.True(Player.GetULTCurrentCD() < cd);
	}

	[Fact]
	public void UltDraggedFiresWhereAimedAndALaterTapWithoutDragFiresAtTheNearestEnemy()
	{
		Battle("Boss");
		var boss = WaitForEnemy();
		GameManager.SetEnableAutoFire(false);
		Player.multiply = 0;
		var move = Play.Find<PlayerInput>().moveJoystick;
		move.SetInput(new Vector2(1, 0));
		Play.Wait(1);
		move.SetInput(Vector2.zero);
		var ult = GameObject.Find("ULTButton");
		var stick = ult.GetComponent<Joystick>();
		var turret = Player.turretObject;
		// A flat unit vector from turret to boss, so the dot products compare yaw only. Below 0.9
		// means more than about 26 degrees off; above 0.99 means within about 8 degrees.
		Vector3 ToBoss() { var d = boss.transform.position - turret.position; d.y = 0; return d.normalized; }
		// Dragged and let go, the ULT fires off the boss, and the stick springs back; a later tap without a drag fires at the boss.
		stick.SetInput(new Vector2(-1, 0));
		EventSystem.Press(ult, Vector2.zero);
		EventSystem.Drag(Vector2.zero);
		EventSystem.Release(Vector2.zero);
		stick.SetInput(Vector2.zero);
		Assert.True(Vector3.Dot(turret.forward, ToBoss()) < 0.9f);
		while (Player.CanULTFire() != FireState.CanFire) Engine.Step();
		Engine.Step();
		EventSystem.Click(ult);
		Assert.True(Vector3.Dot(turret.forward, ToBoss()) > 0.99f);
	}

	[Fact]
	public void WingmenSpawnAtTheirSlotsAndFollowTheTank()
	{
		// Both wingman slots are set before the scene loads, so two spawn. The left one starts at
		// (-3, 0, -2) but follows at the tank's position plus (-2, 0, 3).
		Battle("Waves", () => TankUnlockData.SetTankUnlockData(new TankUnlockData { leftAssistantOfficerTankName = "tank3", rightAssistantOfficerTankName = "tank3" }));
		Assert.Equal(2, UnitPlayerManager.GetWingManCount());
		var left = UnitPlayerManager.GetWingManByIndex(0).transform;
		Assert.Equal(new Vector3(-3, 0, -2), left.position);
		Play.Find<PlayerInput>().moveJoystick.SetInput(new Vector2(1, 0));
		Play.Wait(1);
		Play.Find<PlayerInput>().moveJoystick.SetInput(Vector2.zero);
		Play.Wait(1);
		Assert.True((left.position - (Player.transform.position + new Vector3(-2, 0, 3))).magnitude < 0.5f);
	}

	[Fact]
	public void SpawnersSendTheirWavesCountKillsDropPickupsAndClearingThemWins()
	{
		var waves = new List<int>();
		Battle("Waves", () => EventManager.AddListener<int>(GameEvent.StartSpawnWave, waves.Add));
		var won = GameOvers();
		Player.multiply = 1000;
		Play.Find<CollectibleSpawner>().spawnItemList[0].chance = 1;
		Play.Wait(1);
		// The counter reads total/remaining: 9/9 before any kill, 9/8 one frame after the first
		// kill, and 9/0 once waves 0–2 are cleared.
		Assert.Contains("Count: 剩余敌人：9/9", Play.Show());
		Assert.Contains("Wave: 第1波", Play.Show());
		while (UnitSpawnerTracker.GetAllSpawnerList()[0].GetKillCount() == 0) Engine.Step();
		Engine.Step();
		Assert.Contains("Count: 剩余敌人：9/8", Play.Show());
		var pickup = Play.Find<Collectible>();
		// Hit points are set to 1000 first so the pickup's heal can be measured: more than 1040
		// afterwards is a gain over 40.
		Player.hitPoint = 1000;
		Player.transform.position = pickup.transform.position;
		Play.Wait(0.5f);
		Assert.False(pickup.gameObject.activeSelf);
		Assert.True(Player.hitPoint > 1040);
		Player.transform.position = Vector3.zero;
		Play.Wait(8);
		Assert.Equal(new[] { 0, 1, 2 }, waves);
		Assert.Contains("Count: 剩余敌人：9/0", Play.Show());
		Assert.Equal(new[] { true }, won);
		Play.Wait(1.5f);
		Assert.True(GameManager.IsGameOver());
	}

	[Fact]
	public void BossHpShowsOnTheBarsAndTheBossDeathWinsAndAdvancesTheBossLevel()
	{
		Battle("Boss");
		// Hits that do no harm leave the boss at its full 1000: ten bars, the current one full.
		float multiply = Player.multiply;
		Player.multiply = 0;
		var boss = WaitForEnemy();
		var bar = Play.Find<BossProgress>();
		Play.Wait(1);
		Assert.Contains("Level: X10", Play.Show());
		Assert.Equal(1, bar.progressSlider.value);
		Player.multiply = multiply;
		Play.Wait(1);
		// Bars are hit points / 100 rounded up, and the slider shows the remainder: 735 left gives
		// X8 and 0.35.
		Assert.Contains("Level: X" + Mathf.CeilToInt(boss.hitPoint / 100), Play.Show());
		Assert.Equal(boss.hitPoint % 100 / 100, bar.progressSlider.value, 3);
		var won = GameOvers();
		Player.multiply = 1000;
		Play.Wait(2.5f);
		Assert.Equal(new[] { true }, won);
		Assert.Contains("Level: X0", Play.Show());
		int level = GamePlayerData.GetBossLevel();
		GameManager.AddLevel();
		Assert.Equal(level + 1, GamePlayerData.GetBossLevel());
	}

	[Fact]
	public void StageModeOpensThePortalAfterTheFirstStageAndWinsAfterTheLast()
	{
		Battle("EndlessRoad");
		var won = GameOvers();
		Player.multiply = 1000;
		Play.Wait(6);
		Assert.Empty(won);
		Assert.True(GameManager.IsGameOver());
		Assert.NotNull(GameObject.Find("Portal(Clone)"));
		EventSystem.Click(GameObject.Find("Portal(Clone)"));
		Engine.Step();
		Assert.Equal("EndlessRoad", Play.AskedScenes.Last());
		Play.Wait(0.6f);
		// Leaving the second stage for home: the next start begins at the first stage again.
		Play.Click("MenuButton");
		Play.Call("PauseView.ExitClick");
		Engine.Step();
		SceneManager.LoadScene("EndlessRoad");
		Play.Wait(0.6f);
		// multiply is set again after each load because Player is then a new tank. The list still
		// catches the final win from the listener added in stage 1.
		Player.multiply = 1000;
		Play.Wait(6);
		Assert.Empty(won);
		EventSystem.Click(GameObject.Find("Portal(Clone)"));
		Play.Wait(0.6f);
		Player.multiply = 1000;
		Play.Wait(6);
		Assert.Equal(new[] { true }, won);
		int level = GamePlayerData.GetLevel();
		GameManager.AddLevel();
		Assert.Equal(level + 1, GamePlayerData.GetLevel());
	}
}
