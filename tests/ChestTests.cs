/*
 * Checks the home screen's chest flow: the level strip and its chest offers, the four saved chest
 * slots with their countdowns and video opening, the opening and award views, and the coin card
 * draw. Tests that need slots call Slots inside Home's before-callback, so the page builds from
 * that saved list. Saved and Items then read back the stored list and the slot items the page
 * created. Each Play.Wait is long enough for a view's animation to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaRa.Dialog;
using UnityEngine;
using Xunit;

public class ChestTests
{
	static void Home(Action before = null) => Play.Start("DemoUI", before);

	/// <summary>
	/// Each tuple becomes a filled slot whose location is its index, so the first tuple is slot 0.
	/// Begin is a start time on TimeManager.NowTime's seconds scale.
	/// </summary>
	static void Slots(params (ChestType type, bool counting, int begin)[] slots) =>
		HomeViewChestListLocality.SetHomeViewChestListLocality(slots.Select((s, i) => new ChestListLocalItem
		{ chestType = s.type, beginCountdown = s.counting, beginTime = s.begin, existBox = true, location = i }).ToList());

	static List<ChestListLocalItem> Saved => HomeViewChestListLocality.GetHomeViewChestListLocality();

	static List<ChestListPageItem> Items => Play.Find<ChestListPage>().listChestListPageItem;

	/// <summary>
	/// The 0-based index of the image showing the current-level sprite, so level 3 is index 2.
	/// Gives -1 if no image shows it.
	/// </summary>
	static int Current(HomeLevelManage strip) => strip.levelImages.FindIndex(i => i.sprite == strip.currentLevelSprite);

	[Fact]
	public void LevelStripShowsTheWonLevelThenMovesOnAndItsBoxesGiveHints()
	{
		Home(() =>
		{
			GamePlayerData.SetLevel(3);
			LevelPassDataClass.isPass = true;
		});
		var strip = Play.Find<HomeLevelManage>();
		Assert.Contains("HomeLevelManage/Level: 第3关", Play.Show());
		Play.Wait(0.3f);
		// Level 3 won: the marker is at index 2 and the progress animation is at 0.5 after 0.3 s.
		// Level 3 offers no chest, unlike level 4.
		Assert.Equal(2, Current(strip));
		Assert.Equal(0.5f, strip.animProgress.GetProgress());
		Assert.Null(Play.Find<GetChestView>());
		// With level 7 set, the lower box hint names level 8 and the higher box hint names level
		// 10.
		GamePlayerData.SetLevel(7);
		Play.Call("HomeLevelManage.BoxClick");
		Assert.Contains("Message: 通过第8关领取", Play.Show());
		Play.Call("HomeLevelManage.BoxHighClick");
		Assert.Contains("Message: 通过第10关领取", Play.Show());
	}

	[Fact]
	public void WinningAChestLevelOpensTheOfferOnce()
	{
		Home(() =>
		{
			GamePlayerData.SetLevel(4);
			LevelPassDataClass.isPass = true;
		});
		Play.Wait(1.5f);
		Assert.Contains("GetChestView(Clone)/BoxLabel: 白银宝箱", Play.Show());
		Assert.Equal(5, HomeLevelBoxData.GetHomeLevelBoxData().getBoxLevel);
		Play.Call("GetChestView.OnSellClick");
		Play.Wait(1);
		var strip = Play.Find<HomeLevelManage>();
		Assert.Equal(3, Current(strip));
		// Reactivating the strip with isPass set again reruns its enable logic, yet no offer
		// opens: a level's chest is offered only once.
		strip.gameObject.SetActive(false);
		LevelPassDataClass.isPass = true;
		strip.gameObject.SetActive(true);
		Play.Wait(1.5f);
		Assert.Null(Play.Find<GetChestView>());
	}

	[Fact]
	public void ChestOfferShowsTheNormalChestAndSellsForItsPrice()
	{
		Home();
		Play.Click("GetChestButton");
		Play.Wait(0.5f);
		var shown = Play.Show();
		// A normal chest shows 50–100 coins, one fragment and a price of 500. Selling pays exactly
		// that from 0, restores the preview and saves no chest.
		Assert.Contains("GetChestView(Clone)/Money: 50~100", shown);
		Assert.Contains("GetChestView(Clone)/Debris: X1", shown);
		Assert.Contains("GetChestView(Clone)/Sell/Price: 500", shown);
		Assert.False(Play.Find<HomePlayManage>().showMainPreviewRoot.activeSelf);
		Play.Click("GetChestView(Clone)/Sell");
		Play.Wait(0.5f);
		Assert.Equal(500, GamePlayerData.GetMoney());
		Assert.True(Play.Find<HomePlayManage>().showMainPreviewRoot.activeSelf);
		Assert.Null(Play.Find<GetChestView>());
		Assert.Empty(Saved);
	}

	[Fact]
	public void KeptChestGoesIntoTheFirstFreeSlot()
	{
		Home(() =>
		{
			// Two higher chests are saved and slot 0 is then emptied, leaving one free slot. With
			// space free, the video button is hidden.
			Slots((ChestType.HIGHER, false, 0), (ChestType.HIGHER, false, 0));
			var slots = Saved;
			slots[0].existBox = false;
			HomeViewChestListLocality.SetHomeViewChestListLocality(slots);
		});
		Play.Click("GetChestButton");
		Play.Wait(0.5f);
		Assert.False(Play.Find<GetChestView>().videoButtonRoot.activeSelf);
		Play.Call("GetChestView.OnGetClick");
		Play.Wait(1);
		Assert.Equal(new[] { ChestType.NORMAL, ChestType.HIGHER }, Saved.Select(s => s.chestType));
		Assert.True(Saved[0].existBox);
		Assert.Equal("5分钟", Items.Last().openLabel.text);
		// The new item is last in the page list but sits under Box0, slot 0's parent.
		Assert.Equal("Box0", Items.Last().transform.parent.name);
	}

	[Fact]
	public void WithFourSlotsFullTheOfferOpensTheChestAtOnce()
	{
		// All four slots are full, so Get is hidden. The video open plays openBox and then three
		// awards, leaving the saved chests unchanged.
		Home(() => Slots((ChestType.HIGHER, false, 0), (ChestType.HIGHER, false, 0), (ChestType.HIGHER, false, 0), (ChestType.HIGHER, false, 0)));
		Play.Click("GetChestButton");
		Play.Wait(0.5f);
		Assert.False(Play.Find<GetChestView>().getButtonRoot.activeSelf);
		Play.Call("GetChestView.OnVideoOpenClick");
		Play.Wait(0.5f);
		Assert.Equal("openBox", Play.Find<BoxAnimCallback>().GetComponent<Animation>().clip.name);
		Play.Wait(1.5f);
		Assert.Null(Play.Find<OpenChestView>());
		Assert.Equal(3, Play.Find<GetAwardView>().awardItemList.Count);
		Assert.All(Saved, s => Assert.Equal(ChestType.HIGHER, s.chestType));
	}

	[Fact]
	public void UnlockStartsOneCountdownAndHidesTheOtherUnlockButtons()
	{
		Home(() => Slots((ChestType.NORMAL, false, 0), (ChestType.HIGHER, false, 0)));
		// Starting slot 1 hides every Unlock button, shows slot 1's video option with 15 minutes
		// for a higher chest, and saves a start time within 2 s of now.
		Assert.All(Items, i => Assert.True(i.clickUnlockRoot.activeSelf));
		Items[1].OnClickUnlockClick();
		Play.Wait(0.5f);
		Assert.All(Items, i => Assert.False(i.clickUnlockRoot.activeSelf));
		Assert.True(Items[1].videoRoot.activeSelf);
		Assert.Equal("15分钟0秒", Items[1].countdownLabel.text);
		Assert.True(Saved[1].beginCountdown);
		Assert.InRange(TimeManager.NowTime() - Saved[1].beginTime, 0, 2);
		Assert.False(Saved[0].beginCountdown);
	}

	[Fact]
	public void VideoOpensACountingChestWithoutTheWait()
	{
		Home(() => Slots((ChestType.NORMAL, true, TimeManager.NowTime())));
		RewardVideoAd.Init();
		Play.Wait(0.2f);
		Assert.False(Items[0].finish.activeSelf);
		Items[0].OnVideoOpenClick();
		Assert.Null(Play.Find<OpenChestView>());
		Play.Wait(0.2f);
		Assert.NotNull(Play.Find<OpenChestView>());
		Assert.False(Saved[0].existBox);
		Assert.Equal(1, AchievementData.GetAchievementLocalityData().achievementVideo.proceedCount);
	}

	[Fact]
	public void FinishedChestPlaysTheOpeningThenTheAwardsAndEmptiesItsSlot()
	{
		// Started 300 s ago, exactly a normal chest's 5 minutes, so it already counts as finished.
		// The click empties the slot at once; the awards appear by 2 s.
		Home(() => Slots((ChestType.NORMAL, true, TimeManager.NowTime() - 300)));
		var item = Items[0];
		Assert.True(item.finish.activeSelf);
		item.OnFinishClick();
		Assert.False(Saved[0].existBox);
		Assert.Equal(1, AchievementData.GetAchievementLocalityData().achievementOpenBox.proceedCount);
		Play.Wait(0.5f);
		Assert.NotNull(Play.Find<OpenChestView>());
		Assert.Null(Play.Find<GetAwardView>());
		Play.Wait(1.5f);
		Assert.Null(Play.Find<OpenChestView>());
		// Unity's bool conversion gives false for a destroyed object, so this checks that the item
		// was destroyed.
		Assert.False(item);
		Assert.Equal(3, Play.Find<GetAwardView>().awardItemList.Count);
		Assert.Empty(Items);
	}

	[Fact]
	public void AwardsGiveEveryFixedItemPlusOneWeightedPickAndAreAddedOnClaim()
	{
		Home();
		// An ultimate chest gives a coin award and three fragments first, then one weighted pick
		// of diamond or fragment: five awards in all.
		var awards = HomeViewChestList.GetChestItemConfig(ChestType.ULTIMATE).GetAwardsResult();
		Assert.Equal(new[] { AwardType.COIN, AwardType.FRAGMENT, AwardType.FRAGMENT, AwardType.FRAGMENT }, awards.Take(4).Select(a => a.type));
		Assert.Equal(5, awards.Count);
		Assert.Contains(awards[4].type, new[] { AwardType.DIAMOND, AwardType.FRAGMENT });
		var skins = Resources.Load<RandomSkinIdForFragment>("ChestSkinDebrisConfig").itemList.Select(i => i.skinId).ToList();
		var fragments = awards.Where(a => a.type == AwardType.FRAGMENT).ToList();
		Assert.All(fragments, a => Assert.Contains(a.skinId, skins));
		fragments[0].amount = 2;
		DialogManager.OpenDialogWithData(Resources.Load<GameObject>("Prefabs/GetAwardView"), awards, null, null);
		Play.Wait(1);
		Play.Call("GetAwardView.OnGetAwardClick");
		Play.Wait(1);
		Assert.Null(Play.Find<GetAwardView>());
		// Money starts at 0, so it equals the coin award. Fragments are summed per tank because
		// debris is stored by tank key, not by skin.
		Assert.Equal(awards[0].amount, GamePlayerData.GetMoney());
		Assert.InRange(awards[0].amount, 800, 1500);
		Assert.Equal(awards.Where(a => a.type == AwardType.DIAMOND).Sum(a => a.amount), GamePlayerData.GetDiamond());
		foreach (var tank in fragments.GroupBy(a => TankConfig.GetTankConfig(a.skinId).tankKey))
		{
			Assert.Equal(tank.Sum(a => a.amount), TankLocalityData.GetLocalityData(tank.Key).debrisAmount);
		}
	}

	[Fact]
	public void CardDrawTakes2000CoinsShowsTheCardsThenTheFragmentAwards()
	{
		Home(() => GamePlayerData.AddMoney(2500));
		Play.Call("DrawCard.OnBeginLotteryClick");
		Assert.Equal(500, GamePlayerData.GetMoney());
		Assert.Equal(1, AchievementData.GetAchievementLocalityData().achievementCard.proceedCount);
		Assert.False(Play.Find<DrawCard>().homeShowTankRoot.activeSelf);
		Assert.Equal("CardBag(Clone)", Play.Find<BoxAnimCallback>().name);
		Play.Wait(2);
		var view = Play.Find<GetAwardView>();
		Assert.Equal(2, view.awardItemList.Count);
		Play.Call("GetAwardView.OnGetAwardClick");
		Play.Wait(1);
		Assert.True(Play.Find<DrawCard>().homeShowTankRoot.activeSelf);
	}

	[Fact]
	public void CardDrawWithLessThan2000CoinsRefusesAndTakesNothing()
	{
		Home(() => GamePlayerData.AddMoney(1999));
		Play.Call("DrawCard.OnBeginLotteryClick");
		Play.Wait(0.3f);
		Assert.Equal(1999, GamePlayerData.GetMoney());
		Assert.Contains("Message: 金币不足", Play.Show());
		Assert.Null(Play.Find<OpenChestView>());
		Assert.Equal(0, AchievementData.GetAchievementLocalityData().achievementCard.proceedCount);
	}
}
