/*
 * Checks the home scene: a new player's header values, page switching under HomeManagerH, the
 * PanelInstance slide, config lookups by name and chest type, saved currencies surviving a
 * restart, fly-icon effects and background music following events. Page() looks pages up by child
 * path under HomeManagerH, so it also reaches inactive pages. Several tests read Play.Show() text
 * and look for "path: value" entries.
 */
using System.Linq;
using BridaRa;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class HomeTests
{
	/// <summary>
	/// transform.Find searches only the named child path and, unlike GameObject.Find, also returns
	/// inactive children, which the page-visibility checks rely on.
	/// </summary>
	static GameObject Page(string name) => Play.Find<HomeManagerH>().transform.Find(name).gameObject;

	[Fact]
	public void AfterLoadingTheHomeSceneShowsANewPlayersLevelCoinsDiamondsAndStamina()
	{
		Play.Start();
		// Three seconds after a plain start, DemoUI has become the active scene, following the
		// loading bar's two-second fill.
		Play.Wait(3);
		Assert.Equal("DemoUI", SceneManager.GetActiveScene().name);
		var shown = Play.Show();
		Assert.Contains("HomePlayManage/Level: 第1关", shown);
		Assert.Contains("CoinLabel/label: 0", shown);
		Assert.Contains("DiamondLabel/label: 0", shown);
		// A new player starts at level 1 with no coins or diamonds and 30 stamina.
		Assert.Contains("StaminaLabel/label: 30", shown);
	}

	[Fact]
	public void PagesShowOneAtATimeAndHomeManagerBringsBackTheHomePage()
	{
		Play.Start("DemoUI");
		var pages = new[] { "HomePlayManage", "HomeTankManage", "HomeShopManage", "HomeChipManager", "HomeTrainingManage" };
		var top = Play.Find<HomeManagerH>().transform.Find("TopData").gameObject;
		// Each pair is a HomeViewH click suffix and the page it must show alone. TopData is
		// expected visible only on the shop page.
		foreach (var (click, page) in new[] { ("Tank", "HomeTankManage"), ("Shop", "HomeShopManage"), ("Chip", "HomeChipManager"), ("Training", "HomeTrainingManage") })
		{
			Play.Call("HomeViewH." + click + "PageClick");
			Assert.Equal(new[] { page }, pages.Where(p => Page(p).activeSelf));
			Assert.Equal(click == "Shop", top.activeSelf);
			// Each page's Close child returns to HomePlayManage alone with TopData visible.
			EventSystem.Click(Page(page).transform.Find("Close").gameObject);
			Assert.Equal(new[] { "HomePlayManage" }, pages.Where(p => Page(p).activeSelf));
			Assert.True(top.activeSelf);
		}
		Play.Call("HomeViewH.ShopPageClick");
		var canvas = Play.Find<HomeManagerH>().gameObject;
		// Turning the canvas off and on while the shop is open resets it to the home page only.
		canvas.SetActive(false);
		canvas.SetActive(true);
		Assert.Equal(new[] { "HomePlayManage" }, pages.Where(p => Page(p).activeSelf));
	}

	[Fact]
	public void PanelSlidesInAndOutAndHidesAtTheEnd()
	{
		Play.Start("DemoUI");
		var panel = Page("HomeTrainingManage").GetComponent<PanelInstance>();
		panel.gameObject.SetActive(true);
		// ShowPanel(true) starts the panel one screen width to the right, and 0.4 s later it rests
		// at x 0.
		panel.ShowPanel(true);
		Assert.Equal(Screen.width, panel.transform.localPosition.x);
		Play.Wait(0.4f);
		Assert.Equal(0, panel.transform.localPosition.x);
		// ClosePanel(true) slides toward -Screen.width. Partway, at 0.15 s, it is strictly between
		// the ends and still active. By 0.4 s it is fully off screen and deactivated.
		panel.ClosePanel(true);
		Play.Wait(0.15f);
		Assert.InRange(panel.transform.localPosition.x, -Screen.width + 1f, -1f);
		Assert.True(panel.gameObject.activeSelf);
		Play.Wait(0.25f);
		Assert.Equal(-Screen.width, panel.transform.localPosition.x);
		Assert.False(panel.gameObject.activeSelf);
	}

	[Fact]
	public void LoadedConfigAnswersForEveryNameAndChestType()
	{
		Play.Start("DemoUI");
		Assert.NotEmpty(TankConfig.GetAllTankName());
		Assert.NotEmpty(ChipConfig.GetAllChipName());
		// Every name must map back to a config whose key equals that name, and every ChestType to
		// an item config of the same type.
		Assert.All(TankConfig.GetAllTankName(), n => Assert.Equal(n, TankConfig.GetTankConfig(n).tankKey));
		Assert.All(ChipConfig.GetAllChipName(), n => Assert.Equal(n, ChipConfig.GetChipConfig(n).chipKey));
		Assert.All(System.Enum.GetValues<ChestType>(), t => Assert.Equal(t, HomeViewChestList.GetChestItemConfig(t).type));
	}

	[Fact]
	public void SavedCoinsDiamondsAndStaminaShowAtOnceAndSurviveARestart()
	{
		Play.Start("DemoUI");
		GamePlayerData.AddMoney(500);
		GamePlayerData.AddDiamond(20);
		// AddStamina(-5) takes the starting 30 down to the 25 expected below.
		GamePlayerData.AddStamina(-5);
		var shown = Play.Show();
		Assert.Contains("CoinLabel/label: 500", shown);
		Assert.Contains("DiamondLabel/label: 20", shown);
		Assert.Contains("StaminaLabel/label: 25", shown);
		Engine.Quit();
		// Restarting with the same persistentDataPath reloads the saves written before Quit, so
		// the labels must show the same values.
		Program.Start("DemoUI", Application.persistentDataPath);
		shown = Play.Show();
		Assert.Contains("CoinLabel/label: 500", shown);
		Assert.Contains("DiamondLabel/label: 20", shown);
		Assert.Contains("StaminaLabel/label: 25", shown);
	}

	[Fact]
	public void FlyEventsSendTenIconsToTheirLabelAndLeaveNoneBehind()
	{
		Play.Start("DemoUI");
		var icon = new GameObject("icon");
		foreach (var key in new[] { GameUIEvent.CoinFlyEffect, GameUIEvent.DiamondFlyEffect, GameUIEvent.StaminaFlyEffect })
		{
			// Three broadcasts of ten icons each give the 30 children counted under the fly
			// canvas.
			EventManager.Broadcast(key, new Vector3(1000, 500, 0), icon);
		}
		var root = GameObject.Find("GlodFlyCanvas(Clone)").transform;
		Assert.Equal(30, root.childCount);
		Play.Wait(1);
		var target = Play.Find<CoinLabel>().flyTarget.transform.position;
		// After one second every icon is within 560 units of the CoinLabel fly target. By 1.6 s
		// all of them have been destroyed.
		Assert.All(root.Cast<Transform>(), t => Assert.InRange((t.position - target).magnitude, 0, 560));
		Play.Wait(0.6f);
		Assert.Equal(0, root.childCount);
	}

	[Fact]
	public void MusicPlaysWhenSoundIsOnAndFollowsStopAndRecover()
	{
		Play.Start("DemoUI");
		var bgm = Play.Find<Bgm>();
		Assert.True(bgm.sound.isPlaying);
		Assert.Same(bgm.bgMusic, bgm.sound.clip);
		// The click sound event leaves the background music playing.
		EventManager.Broadcast(GameUIEvent.PlayClickMusic);
		Assert.True(bgm.sound.isPlaying);
		EventManager.Broadcast(GameUIEvent.StopMusic);
		Assert.False(bgm.sound.isPlaying);
		// RecoverMusic consults the saved SoundSetData. With openSound false the music stays
		// stopped, while a default-constructed value starts it again.
		ES3.Save("SoundSetData", new SetView.SoundSetData { openSound = false });
		EventManager.Broadcast(GameUIEvent.RecoverMusic);
		Assert.False(bgm.sound.isPlaying);
		ES3.Save("SoundSetData", new SetView.SoundSetData());
		EventManager.Broadcast(GameUIEvent.RecoverMusic);
		Assert.True(bgm.sound.isPlaying);
	}
}
