/*
 * Drives the battle scene through its end states: pausing from the menu button, the video revive
 * after the last life, the lost settlement when the revive countdown runs out, the won settlement
 * with its threefold payout, and the "wo" scene that shows test awards and passes through
 * matching. Each battle test starts from Battle(), which starts EndlessRoad with the reward video
 * initialised and auto fire off, so any loot counted later comes only from the test's own Gain
 * calls. Fragments() sums fragments over every configured tank, so a payout can be checked without
 * knowing which tank received it. Moving() snapshots positions so a test can tell whether the
 * world advanced.
 */
using System.Linq;
using TDSTK;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class EndBattleTests
{
	/// <summary>
	/// Sums debrisAmount over every name in TankConfig.allTankName. After the win test's
	/// GainFragment(2) and triple claim, this total is expected to be 2.
	/// </summary>
	static int Fragments() => TankConfig.allTankName.Sum(t => TankLocalityData.GetLocalityData(t).debrisAmount);

	/// <summary>
	/// Finds the button by GameObject name and clicks it through the event system.
	/// </summary>
	static void Press(string button) => EventSystem.Click(GameObject.Find(button));

	/// <summary>
	/// Lists every unit's position and then every shot's position in one string. Two equal
	/// snapshots mean nothing moved, and no shot appeared or vanished in between.
	/// </summary>
	static string Moving() => string.Join(";", Engine.FindAll<Unit>().Select(u => u.transform.position)
		.Concat(Engine.FindAll<ShootObjectBase>().Select(s => s.transform.position)));

	// A battle in play with the reward video loaded; the player holds fire, so it gains no loot of its own.
	static UnitPlayer Battle()
	{
		Play.Start("EndlessRoad");
		RewardVideoAd.Init();
		GameManager.SetEnableAutoFire(false);
		// Waits three seconds so the scene reaches the playing state before the assert.
		Play.Wait(3);
		Assert.True(GameManager.IsGamePlaying());
		return GameManager.GetMainPlayer();
	}

	[Fact]
	public void MenuButtonPausesWithItsViewUntilPressedAgainOrRecoverAndExitGoesHome()
	{
		Battle();
		Play.Click("MenuButton");
		Assert.True(GameManager.IsGamePaused());
		Assert.True(Play.Find<PauseView>());
		// Snapshot taken while paused. The fire press and the one-second wait after it must leave
		// the snapshot unchanged.
		var still = Moving();
		Play.Click("FireButton");
		Play.Wait(1);
		Assert.Equal(still, Moving());
		// The second menu press closes the pause view and resumes, so the next fire press makes
		// the snapshot differ.
		Play.Click("MenuButton");
		Assert.Null(Play.Find<PauseView>());
		Play.Click("FireButton");
		Assert.NotEqual(still, Moving());
		Play.Click("MenuButton");
		Press("Recover");
		// One engine step lets Recover take effect before the playing state and a timeScale of 1
		// are checked.
		Engine.Step();
		Assert.True(GameManager.IsGamePlaying());
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Find<PauseView>());
		Play.Click("MenuButton");
		// Exit from the pause view is expected to request the DemoUI home scene.
		Press("Exit");
		Engine.Step();
		Assert.Equal("DemoUI", Play.AskedScenes.Last());
	}

	[Fact]
	public void LosingTheLastLifeOffersTheVideoReviveThatBringsTheChosenTankBackAtTheRespawnPoint()
	{
		var player = Battle();
		var respawn = player.transform.position;
		// The player is moved 4 units off the respawn point, so a revived position equal to
		// respawn proves it was placed back there.
		player.transform.position += new Vector3(4, 0, 4);
		player.Destroyed();
		// 1.6 s after the death, the revive view's countdown reads 5. After 4.9 s more, it reads
		// 1.
		Play.Wait(1.6f);
		Assert.Equal("5", Play.Find<ResurgenceView>().countDownLabel.text);
		// Tapped in the countdown's last moment: the revive stops it, so no lost settlement follows.
		Play.Wait(4.9f);
		Assert.Equal("1", Play.Find<ResurgenceView>().countDownLabel.text);
		Press("Resurgence");
		Play.Wait(0.2f);
		var revived = GameManager.GetMainPlayer();
		Assert.True(revived.gameObject.activeSelf);
		// The revived player's name must begin with the combat id of the tank chosen in
		// TankManage.
		Assert.StartsWith(TankManage.GetTankCombatId(), revived.name);
		Assert.Equal(respawn, revived.transform.position);
		Assert.True(GameManager.IsGamePlaying());
		// Six more seconds outlast any countdown that could remain, so no revive view and no
		// settlement may appear.
		Play.Wait(6);
		Assert.Null(Play.Find<ResurgenceView>());
		Assert.Null(Play.Find<SettlementView>());
	}

	[Fact]
	public void WhenTheReviveCountdownRunsOutTheBattleIsLostAndPaysItsLootOnceWithoutAdvancing()
	{
		var player = Battle();
		GameManager.GainGold(30);
		player.Destroyed();
		Play.Wait(1.6f);
		// A menu press while the revive offer is up opens no pause view.
		Play.Click("MenuButton");
		Assert.Null(Play.Find<PauseView>());
		// 1.6 + 5.5 = 7.1 s after the death the countdown has expired, so the revive view is gone
		// and the settlement shows its lose root.
		Play.Wait(5.5f);
		Assert.Null(Play.Find<ResurgenceView>());
		var view = Play.Find<SettlementView>();
		Assert.True(view.loseRoot.activeSelf);
		// Only the 30 gold from GainGold appears as an award entry.
		Assert.Equal(new[] { "30" }, view.awardItemList.Select(i => i.awardAmountLabel.text));
		// The plain claim while the triple's video plays: the video's end pays nothing more.
		Press("TripleGet");
		Press("CommonGet");
		Press("TripleGet");
		Play.Wait(2);
		// Money of 30, rather than 60 or 90, shows the loot was paid exactly once. The level stays
		// at 1 because a loss does not advance it.
		Assert.Equal(30, GamePlayerData.GetMoney());
		Assert.Equal(1, GamePlayerData.GetLevel());
		Assert.Equal("DemoUI", Play.AskedScenes.Last());
	}

	[Fact]
	public void AWinShowsTheLootPaysItThreefoldAfterTheVideoAndTheHomeLevelStripMovesOn()
	{
		Battle();
		GameManager.GainGold(30);
		GameManager.GainDiamond(5);
		GameManager.GainFragment(2);
		// GameOver(true) ends the battle as a win and marks LevelPassDataClass.isPass.
		GameManager.GameOver(true);
		Play.Wait(2);
		var view = Play.Find<SettlementView>();
		Assert.True(view.winRoot.activeSelf);
		Assert.True(LevelPassDataClass.isPass);
		// The award list reads 30, 5, 1, 1 after gold 30, diamonds 5 and fragments 2 were gained.
		Assert.Equal(new[] { "30", "5", "1", "1" }, view.awardItemList.Select(i => i.awardAmountLabel.text));
		// With the settlement open, the ULT and fire buttons fire nothing.
		Play.Click("ULTButton");
		Play.Click("FireButton");
		Assert.Empty(Engine.FindAll<ShootObjectBase>());
		Press("TripleGet");
		Play.Wait(3);
		// After the video, gold and diamonds are tripled (30 → 90, 5 → 15), while the fragment
		// total stays 2.
		Assert.Equal(90, GamePlayerData.GetMoney());
		Assert.Equal(15, GamePlayerData.GetDiamond());
		Assert.Equal(2, Fragments());
		// A win advances the saved level from 1 to 2, and the home screen then shows level 2 and
		// 90 coins.
		Assert.Equal(2, GamePlayerData.GetLevel());
		Assert.Equal("DemoUI", Play.AskedScenes.Last());
		var shown = Play.Show();
		Assert.Contains("HomePlayManage/Level: 第2关", shown);
		Assert.Contains("CoinLabel/label: 90", shown);
	}

	[Fact]
	public void WoSceneShowsItsTestAwardsAsALossPaysThemOnceAndGoesToMatchingWhichLoadsTheNextScene()
	{
		// The wo scene opens straight into a losing settlement with fixed test awards of 100, 50
		// and 1.
		Play.Start("wo");
		Play.Wait(1);
		var view = Play.Find<SettlementView>();
		Assert.True(view.loseRoot.activeSelf);
		Assert.Equal(new[] { "100", "50", "1" }, view.awardItemList.Select(i => i.awardAmountLabel.text));
		// CommonGet is pressed twice, yet totals of 100 gold, 50 diamonds and 1 fragment show it
		// paid once.
		Press("CommonGet");
		Press("CommonGet");
		Play.Wait(2);
		Assert.Equal(100, GamePlayerData.GetMoney());
		Assert.Equal(50, GamePlayerData.GetDiamond());
		Assert.Equal(1, Fragments());
		// goScene holds TestUI as the scene to load after matching, while MatchingScene is what
		// was requested.
		Assert.Equal("TestUI", SelfSceneManage.goScene);
		Assert.Equal("MatchingScene", Play.AskedScenes.Last());
		// Once matching has ended the view closes and the load of the next scene fills the bar to 100%.
		var loading = Play.Find<MatchingScene>();
		while (loading.percentText.text == "" && Time.time < 10) Engine.Step();
		Assert.Null(Play.Find<ChickenMatchingView>());
		// The bar first shows 90%. 0.2 s later it shows 100% with the slider at 1, and TestUI is
		// requested.
		Assert.Equal("90%", loading.percentText.text);
		Play.Wait(0.2f);
		Assert.Equal(("100%", 1f), (loading.percentText.text, loading.slider.value));
		Assert.Equal("TestUI", Play.AskedScenes.Last());
	}
}
