/*
 * Checks the daily systems reached from home: sign-in, the six daily tasks and their bonus, VIP
 * levels, stamina purchase and regeneration, and the free coin and diamond videos, plus the reward
 * ad component. Open loads a dialog prefab named after its type and waits out its opening. Press
 * and StartWithVideo give the reward ad its time, since anything paid through a video arrives a
 * moment after the tap. A new day is reached by moving a saved time back 86400 s.
 */
using System.Collections.Generic;
using System.Linq;
using BridaRa.Dialog;
using LightGameSDK.Ad;
using UnityEngine;
using Xunit;

public class DailyTests
{
	static T Open<T>() where T : DialogBase
	{
		// The prefab path is Prefabs/ plus the class name, so the prefab file must share that
		// name.
		var dialog = (T)DialogManager.OpenDialog(Resources.Load<GameObject>("Prefabs/" + typeof(T).Name));
		Play.Wait(0.5f);
		return dialog;
	}

	// A home-screen start: the SDK's reward video is cached a few frames after its init.
	static void StartWithVideo(string scene = null)
	{
		Play.Start(scene);
		RewardVideoAd.Init();
		Play.Wait(0.1f);
	}

	static void Press(string method)
	{
		Play.Call(method);
		Play.Wait(0.1f);
	}

	/// <summary>
	/// Picks a row by its visible description; First throws if no row shows that text.
	/// </summary>
	static AchievementViewItem Row(string task) => Engine.FindAll<AchievementViewItem>().First(r => r.describeText.text == task);

	[Fact]
	public void FirstDaySignInWithTriplePaysThreeTimesAfterTheVideoAndOnlyOnce()
	{
		StartWithVideo();
		var view = Open<SignView>();
		Assert.Equal("三倍领取", view.getLabel.text);
		Assert.Equal("第一天", view.signItems[0].dayLabel.text);
		Assert.True(view.signItems[0].todayFrame.activeSelf);
		// With triple on, the tap only starts the video, so money is still 0. 0.5 s later it is
		// 3000, three times the 1000 paid without a video.
		view.OnSignGetAward();
		Assert.Equal(0, GamePlayerData.GetMoney());
		Play.Wait(0.5f);
		Assert.Equal(3000, GamePlayerData.GetMoney());
		var saved = SignLocalityData.GetSignLocalityData();
		Assert.True(saved.todaySigned);
		Assert.Equal(1, saved.signDays);
		Assert.Null(Play.Find<SignView>());
		view = Open<SignView>();
		Assert.True(view.signItems[0].alreadyReceived.activeSelf);
		Press("SignView.OnSignGetAward");
		Assert.Contains("今日已签到，请明日再来", Play.Show());
		Assert.Equal(3000, GamePlayerData.GetMoney());
	}

	[Fact]
	public void SignInWithTripleOffPaysTheDayOnceWithoutAVideo()
	{
		Play.Start(null);
		var view = Open<SignView>();
		// Triple off: the label changes, the video icon hides, and the 1000 is paid at once.
		Play.Call("SignView.OnThreeGetChangeClick");
		Assert.Equal("领取", view.getLabel.text);
		Assert.False(view.videoGameObject.activeSelf);
		Play.Call("SignView.OnSignGetAward");
		Assert.Equal(1000, GamePlayerData.GetMoney());
		Assert.Equal(1, SignLocalityData.GetSignLocalityData().signDays);
	}

	[Fact]
	public void TasksAdvanceWithCardDrawsChestsOpenedAndLevelsPassed()
	{
		Play.Start("DemoUI", () =>
		{
			// These 2000 coins count toward the gold task and pay exactly for one card draw.
			GamePlayerData.AddMoney(2000);
			HomeViewChestListLocality.SetHomeViewChestListLocality(new List<ChestListLocalItem> { new ChestListLocalItem { chestType = ChestType.NORMAL, existBox = true } });
		});
		Play.Call("DrawCard.OnBeginLotteryClick");
		// The finish click works directly on a chest with no countdown, and AddLevel on a bare
		// mode object counts a passed level, so each task reads 1.
		Play.Find<ChestListPage>().listChestListPageItem[0].OnFinishClick();
		new GameObject("mode").AddComponent<GameMode.EndlessRoadMode>().AddLevel();
		var data = AchievementData.GetAchievementLocalityData();
		Assert.Equal(1, data.achievementCard.proceedCount);
		Assert.Equal(1, data.achievementOpenBox.proceedCount);
		Assert.Equal(1, data.achievementPassLevel.proceedCount);
		Assert.Equal(2000, data.achievementGold.proceedCount);
	}

	[Fact]
	public void ATaskRowPaysAReachedTaskOnceAndRefusesOneNotReached()
	{
		Play.Start(null);
		// 500 coins meet the gold task. Claiming pays 500 more, reaching 1000, and adds one VIP
		// task point; a second claim pays nothing.
		GamePlayerData.AddMoney(500);
		Open<AchievementView>();
		Assert.Equal(1, GamePlayerData.GetLevel());
		var gold = Row("金币大师");
		Assert.Equal("领取", gold.buttonText.text);
		gold.GetClick();
		Assert.Equal(1000, GamePlayerData.GetMoney());
		Assert.Equal("已完成", gold.buttonText.text);
		Assert.True(AchievementData.GetAchievementLocalityData().achievementGold.getAward);
		Assert.Equal(1, VipData.GetVipLocalityData().taskActive);
		gold.GetClick();
		Assert.Equal(1000, GamePlayerData.GetMoney());
		Row("抽卡").GetClick();
		Assert.Contains("进行中", Play.Show());
		Assert.Equal(0, GamePlayerData.GetDiamond());
		Assert.False(AchievementData.GetAchievementLocalityData().achievementCard.getAward);
	}

	[Fact]
	public void TheBonusPaysOnceAllSixAreClaimedAndTasksStartAgainOnANewDay()
	{
		Play.Start(null);
		var data = AchievementData.GetAchievementLocalityData();
		// Each task's progress is set to its goal and saved before the view opens, so all six rows
		// can be claimed.
		foreach (var task in new AchievementBase[] { data.achievementGold, data.achievementDiamond, data.achievementVideo, data.achievementCard, data.achievementOpenBox, data.achievementPassLevel })
		{
			task.proceedCount = task.finishCount;
		}
		AchievementData.SetAchievementLocalityData(data);
		var view = Open<AchievementView>();
		var rows = Engine.FindAll<AchievementViewItem>().ToList();
		Assert.Equal(6, rows.Count);
		foreach (var row in rows.Take(5))
		{
			row.GetClick();
		}
		Assert.Equal("5/6", view.proText.text);
		var diamonds = GamePlayerData.GetDiamond();
		Play.Call("AchievementView.ActiveGetClick");
		Assert.Equal(diamonds, GamePlayerData.GetDiamond());
		// A row claimed after a refused bonus tap still counts in the panel.
		Play.Wait(0.5f);
		Row(rows[5].describeText.text).GetClick();
		Assert.Equal(("6/6", "领取"), (view.proText.text, view.buttonText.text));
		diamonds = GamePlayerData.GetDiamond();
		Play.Call("AchievementView.ActiveGetClick");
		Assert.Equal(diamonds + 100, GamePlayerData.GetDiamond());
		Assert.Equal("已完成", view.buttonText.text);
		Play.Call("AchievementView.ActiveGetClick");
		Assert.Equal(diamonds + 100, GamePlayerData.GetDiamond());
		view.CloseView();
		Play.Wait(0.5f);
		data = AchievementData.GetAchievementLocalityData();
		// With the saved time a day back, the next open starts a new day: the count, the bonus,
		// every row and the gold progress restart.
		data.time -= 86400;
		AchievementData.SetAchievementLocalityData(data);
		view = Open<AchievementView>();
		Assert.Equal("0/6", view.proText.text);
		Assert.Equal("进行中", view.buttonText.text);
		Assert.All(Engine.FindAll<AchievementViewItem>(), r => Assert.Equal("进行中", r.buttonText.text));
		Assert.Equal(0, AchievementData.GetAchievementLocalityData().achievementGold.proceedCount);
	}

	[Fact]
	public void VipViewShowsLevelProgressAndPerksAndPagesThroughV1ToV7()
	{
		Play.Start(null);
		var view = Open<VipView>();
		// A new player is V1, with login days 1/1, tasks 0/1 and videos 0/3, and perks of 0%, +15
		// and 10.
		Assert.Equal("1", view.currentVipText.text);
		Assert.Equal("V1奖励", view.vipAwardLabel.text);
		Assert.Equal(new[] { "1/1", "0/1", "0/3" }, new[] { view.dayProText.text, view.taskProText.text, view.videoProText.text });
		Assert.Equal(new[] { "0%", "+15", "10" }, new[] { view.addition1.text, view.addition2.text, view.addition3.text });
		Play.Call("VipView.LeftButtonClick");
		Assert.Equal("1", view.currentVipText.text);
		// Left at V1 stays at V1, and eight right clicks stop at V7, so the paging stops at both
		// ends.
		for (int i = 0; i < 8; i++)
		{
			Play.Call("VipView.RightButtonClick");
		}
		Assert.Equal("V7奖励", view.vipAwardLabel.text);
		Assert.Equal(new[] { "18%", "+45", "16" }, new[] { view.addition1.text, view.addition2.text, view.addition3.text });
		Assert.Equal("1/15", view.dayProText.text);
		Play.Call("VipView.LeftButtonClick");
		Assert.Equal("V6奖励", view.vipAwardLabel.text);
	}

	[Fact]
	public void VipLevelRisesWithLoginDaysClaimedTasksAndVideos()
	{
		StartWithVideo();
		GamePlayerData.AddMoney(500);
		// Two login days and two videos give V1. The coin video makes three videos but stays V1
		// while the task point is missing; claiming gold supplies it, giving V2.
		VipData.SetVipLocalityData(new VipUpgradeData { loginDay = 2, videoCount = 2, time = TimeManager.NowTime() });
		Assert.Equal(1, GamePlayerData.GetVipLevel());
		Open<MoneyGetView>();
		Press("MoneyGetView.AddMoneyClick");
		Assert.Equal(1, GamePlayerData.GetVipLevel());
		Open<AchievementView>();
		Row("金币大师").GetClick();
		Assert.Equal(2, GamePlayerData.GetVipLevel());
		var vip = VipData.GetVipLocalityData();
		vip.taskActive = 5;
		vip.videoCount = 7;
		vip.time -= 86400;
		VipData.SetVipLocalityData(vip);
		Assert.Equal(3, GamePlayerData.GetVipLevel());
		Assert.Equal("3", Open<VipView>().currentVipText.text);
	}

	[Fact]
	public void DiamondsBuyTheVipAmountOfStaminaUpToTheCapAndAVideoAddsIt()
	{
		StartWithVideo("DemoUI");
		Play.Click("StaminaLabel");
		Play.Wait(0.5f);
		var view = Play.Find<StaminaGetView>();
		Assert.Equal("+15", view.currentAddStaminaLabel.text);
		Press("StaminaGetView.OnDiamondExchangeStaminaClick");
		Assert.Contains("钻石不足", Play.Show());
		GamePlayerData.AddDiamond(150);
		Press("StaminaGetView.OnDiamondExchangeStaminaClick");
		Assert.Contains("体力已满", Play.Show());
		Assert.Equal(150, GamePlayerData.GetDiamond());
		GamePlayerData.AddStamina(-10);
		// From 20 stamina, buying 15 would give 35, but the result stops at the cap of 30 and
		// still costs 100 diamonds, 150 to 50. The video grant is not capped: 30 to 45.
		Press("StaminaGetView.OnDiamondExchangeStaminaClick");
		Assert.Equal(30, GamePlayerData.GetStamina());
		Assert.Equal(50, GamePlayerData.GetDiamond());
		Play.Wait(0.5f);
		Open<StaminaGetView>();
		Press("StaminaGetView.OnVideoExchangeStaminaClick");
		Assert.Equal(45, GamePlayerData.GetStamina());
	}

	[Fact]
	public void FreeCoinsAndDiamondsPayAfterTheVideoAndCountIt()
	{
		StartWithVideo("DemoUI");
		Play.Click("CoinLabel");
		Play.Wait(0.5f);
		Press("MoneyGetView.AddMoneyClick");
		Assert.Equal(300, GamePlayerData.GetMoney());
		Play.Wait(0.5f);
		Assert.Null(Play.Find<MoneyGetView>());
		var data = AchievementData.GetAchievementLocalityData();
		Assert.Equal(300, data.achievementGold.proceedCount);
		Assert.Equal(1, data.achievementVideo.proceedCount);
		Assert.Equal(1, VipData.GetVipLocalityData().videoCount);
		Play.Wait(30);
		Play.Click("DiamondLabel");
		Play.Wait(0.5f);
		// The first diamond tap only reports that the video is preparing and pays nothing. The tap
		// 0.5 s later pays 50 and counts a second video.
		Play.Call("DiamondGetView.AddDiamondClick");
		Assert.Contains("视频准备中。。。", Play.Show());
		Play.Wait(0.5f);
		Assert.Equal(0, GamePlayerData.GetDiamond());
		Press("DiamondGetView.AddDiamondClick");
		Assert.Equal(50, GamePlayerData.GetDiamond());
		data = AchievementData.GetAchievementLocalityData();
		Assert.Equal(50, data.achievementDiamond.proceedCount);
		Assert.Equal(2, data.achievementVideo.proceedCount);
		Assert.Equal(2, VipData.GetVipLocalityData().videoCount);
	}

	[Fact]
	public void RewardAdComponentLoadsAndShowsThroughTheSdkAndRaisesItsEvents()
	{
		Play.Start(null);
		var ad = new GameObject("ad").AddComponent<LightGameRewardAd>();
		var seen = new List<string>();
		ad.onRewardAdLoaded.AddListener(() => seen.Add("loaded"));
		ad.onRewardAdCached.AddListener(() => seen.Add("cached"));
		ad.onAdShow.AddListener(() => seen.Add("show"));
		ad.onVideoComplete.AddListener(() => seen.Add("complete"));
		ad.onRewardAdVerify.AddListener((ok, amount, name) => seen.Add("verify " + ok));
		ad.onAdClose.AddListener(() => seen.Add("close"));
		// Nothing is loaded yet, so the first ShowAd only loads and caches. The second plays
		// through show, complete, a successful verify and close.
		ad.ShowAd();
		Play.Wait(0.1f);
		Assert.True(ad.IsReady());
		ad.ShowAd();
		Play.Wait(0.1f);
		Assert.Equal(new[] { "loaded", "cached", "show", "complete", "verify True", "close" }, seen);
		// The shown ad is used up: the next show loads another, which then plays.
		ad.ShowAd();
		Play.Wait(0.1f);
		ad.ShowAd();
		Play.Wait(0.1f);
		Assert.Equal(2, seen.Count(s => s == "verify True"));
	}

	[Fact]
	public void TheSeventhDayOpensTheHigherChestThenItsAwardsWhoseClaimPaysThem()
	{
		// Six days signed, the last one a day ago, makes today the seventh day, whose award is a
		// higher chest.
		Play.Start("DemoUI", () => SignLocalityData.SetSignLocalityData(new SignLocalityData { signDays = 6, time = TimeManager.NowTime() - 86400 }));
		Play.Call("HomePlayManage.OpenSettingView");
		var mask = Play.Find<SettingView>().maskGameObject;
		Play.Call("SettingView.OpenSignView");
		Play.Wait(0.5f);
		Assert.Equal("高级宝箱", Play.Find<SignView>().signItems[6].awardAmountLabel.text);
		// Triple is off, so the claim opens the chest at once. The settings mask hides while the
		// views run and returns after the claim pays coins and diamonds.
		Play.Call("SignView.OnThreeGetChangeClick");
		Play.Call("SignView.OnSignGetAward");
		Assert.False(mask.activeSelf);
		Assert.Equal(ChestType.HIGHER, Play.Find<OpenChestView>().GetData<ChestAwardsConfig>().type);
		Play.Wait(2);
		var award = Play.Find<GetAwardView>();
		var awards = award.GetData<List<AwardViewItemData>>();
		Assert.NotEmpty(awards);
		Play.Wait(2);
		Play.Call("GetAwardView.OnGetAwardClick");
		Play.Wait(1);
		Assert.Equal(awards.Where(a => a.type == AwardType.COIN).Sum(a => a.amount), GamePlayerData.GetMoney());
		Assert.Equal(awards.Where(a => a.type == AwardType.DIAMOND).Sum(a => a.amount), GamePlayerData.GetDiamond());
		Assert.Null(Play.Find<GetAwardView>());
		Assert.True(mask.activeSelf);
		Assert.Equal(7, SignLocalityData.GetSignLocalityData().signDays);
	}

	[Fact]
	public void StaminaRefillsEveryFiveMinutesBelowTheCapAndForTheTimeTheGameWasClosed()
	{
		Play.Start("DemoUI", () =>
		{
			GamePlayerData.AddStamina(-10);
			// 10 below the cap of 30 leaves 20, with 300 s to the next point: still 20 at 290 s,
			// and 21 at 305 s with the countdown restarted.
			GamePlayerData.SetResidueStaminaRecoverTime(300);
		});
		var label = Play.Find<StaminaLabel>();
		Play.Wait(290);
		Assert.Equal("20", label.label.text);
		Play.Wait(15);
		Assert.Equal("21", label.label.text);
		var path = Application.persistentDataPath;
		Engine.Quit();
		Engine.Reset(path);
		// The time away counts: about 295 s left on the countdown plus two full 300 s periods fit
		// in 1000 s, three points, so 21 becomes 24.
		GamePlayerData.SetExitTime(GamePlayerData.GetExitTime() - 1000);
		Program.Start("DemoUI", path);
		Assert.Equal("24", Play.Find<StaminaLabel>().label.text);

		// Away 150 s with 100 s left on the countdown: one point, and the next 250 s later.
		Engine.Quit();
		Engine.Reset(path);
		GamePlayerData.SetResidueStaminaRecoverTime(100);
		GamePlayerData.SetExitTime(TimeManager.NowTime() - 150);
		Program.Start("DemoUI", path);
		Play.Wait(1);
		// After the extra second about 249 s remain, so the time still starts with 4:.
		Assert.Equal("25", Play.Find<StaminaLabel>().label.text);
		Assert.StartsWith("4:", Play.Find<StaminaLabel>().timeText.text);
	}
}
