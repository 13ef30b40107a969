/*
 * Exercises the home shop: daily tank and chip fragment offers bought with diamonds, video-paid
 * coin and diamond claims with daily allowances, and rerolls of the offers. Open starts DemoUI,
 * optionally running a hook before the scene, initialises the reward video and opens the shop
 * page. Daily state lives in HomeShopEveryDayData saved through ES3: Day reads it, EditDay writes
 * changes back, and Reopen closes and reopens the page so it reflects edited counters or dates.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// The home scene with the video ready and the shop page open.
	/// </summary>
	static HomeShopManage Open(Action beforeScene = null)
	{
		// beforeScene lets a test write save data before the scene reads it, as the VIP test does.
		Play.Start("DemoUI", beforeScene);
		RewardVideoAd.Init();
		Play.Wait(0.1f);
		Play.Call("HomeViewH.ShopPageClick");
		return Play.Find<HomeShopManage>();
	}

	static void Reopen()
	{
		Press(Play.Find<HomeShopManage>(), "Close");
		Play.Call("HomeViewH.ShopPageClick");
	}

	/// <summary>
	/// Reads the daily record under its key, falling back to a new HomeShopEveryDayData.
	/// </summary>
	static HomeShopEveryDayData Day() => ES3.Load(HomeShopEveryDayData.homeShopEveryDayDataKey, new HomeShopEveryDayData());

	static void EditDay(Action<HomeShopEveryDayData> edit)
	{
		var day = Day();
		edit(day);
		// The edited record is saved through SetHomeShopEveryDayData so the shop's next read sees
		// it.
		HomeShopEveryDayData.SetHomeShopEveryDayData(day);
	}

	/// <summary>
	/// Offer names are taken in the order the engine finds the items, which the sold-flag checks
	/// line up with.
	/// </summary>
	static string[] Tanks() => Engine.FindAll<HomeShopTankItem>().Select(i => i.tankName).ToArray();

	static string[] Chips() => Engine.FindAll<HomeShopChipItem>().Select(i => i.chipName).ToArray();

	static void Press(Component page, string button)
	{
		EventSystem.Click(page.transform.Find(button).gameObject);
		// The short wait after each click lets the purchase or claim finish before asserts.
		Play.Wait(0.1f);
	}

	[Fact]
	public void OffersAreFourTanksAndFourChipsKeptAllDayAndDrawnAnewOnANewDay()
	{
		Open();
		var tanks = Tanks();
		var chips = Chips();
		Assert.Equal(4, tanks.Distinct().Count());
		Assert.Equal(4, chips.Distinct().Count());
		// The first offer's card shows the shop name from its tank config.
		Assert.Contains("Name: " + TankConfig.GetTankConfig(tanks[0]).shopName, Play.Show());
		Reopen();
		Assert.Equal(tanks, Tanks());
		Assert.Equal(chips, Chips());
		// Setting the stamp to midnight of yesterday makes the record belong to a past day, so
		// reopening draws a new set of four tanks.
		EditDay(d => d.time = TimeManager.DateTimeToStamp(DateTime.Now.Date.AddDays(-1)));
		Reopen();
		Assert.NotEqual(tanks, Tanks());
		Assert.Equal(4, Tanks().Distinct().Count());

		// Each start of the host seeds the random numbers anew: two new players are offered different things.
		var saves = Application.persistentDataPath;
		var offers = new string[2][];
		for (var player = 0; player < 2; player++)
		{
			// Each player gets a fresh save folder and a new host start, so the two draws depend
			// only on the start's random seed.
			Program.Start("DemoUI", Path.Combine(saves, "player" + player));
			Play.Call("HomeViewH.ShopPageClick");
			offers[player] = Tanks().Concat(Chips()).ToArray();
		}
		Assert.NotEqual(offers[0], offers[1]);
	}

	[Fact]
	public void BuyingATankFragmentSpendsItsPriceAddsOneFragmentAndMarksTheOfferSoldForTheDay()
	{
		Open();
		var item = Play.Find<HomeShopTankItem>();
		// Exactly the tank's debrisValue is granted, so a successful buy leaves 0 diamonds.
		var price = TankConfig.GetTankConfig(item.tankName).debrisValue;
		GamePlayerData.AddDiamond(price);
		Press(item, "Buy");
		Assert.Equal(0, GamePlayerData.GetDiamond());
		Assert.Equal(1, TankLocalityData.GetLocalityData(item.tankKey).debrisAmount);
		Assert.Contains("购买成功", Play.Show());
		// Only the first of the four daily tank flags is set after buying the first offer.
		Assert.Equal(new[] { true, false, false, false }, Day().shopTankDebrisBuyList);
		// The sold cover lies over the offer, so the offer takes no more taps today, also after reopening.
		Assert.True(item.soldGameObject.activeSelf);
		GamePlayerData.AddDiamond(price);
		Press(item, "Buy");
		// With the price granted again, a second press leaves diamonds at price and fragments at
		// 1.
		Assert.Equal((price, 1), (GamePlayerData.GetDiamond(), TankLocalityData.GetLocalityData(item.tankKey).debrisAmount));
		Reopen();
		Assert.Equal(new[] { true, false, false, false }, Engine.FindAll<HomeShopTankItem>().Select(i => i.soldGameObject.activeSelf));
	}

	[Fact]
	public void WithoutEnoughDiamondsNeitherFragmentIsBought()
	{
		Open();
		var tank = Play.Find<HomeShopTankItem>();
		var chip = Play.Find<HomeShopChipItem>();
		// One diamond short of the chip price. The test expects the tank offer to be refused too,
		// with no flag, cover or fragment.
		GamePlayerData.AddDiamond(chip.price - 1);
		Press(tank, "Buy");
		Press(chip, "Buy");
		Assert.Equal(chip.price - 1, GamePlayerData.GetDiamond());
		Assert.Equal(0, TankLocalityData.GetLocalityData(tank.tankKey).debrisAmount);
		Assert.Equal(0, ChipLocalityData.GetLocalityData(chip.chipKey).debrisAmount);
		Assert.DoesNotContain(true, Day().shopTankDebrisBuyList.Concat(Day().shopChipDebrisBuyList));
		Assert.False(tank.soldGameObject.activeSelf || chip.soldGameObject.activeSelf);
		Assert.Contains("钻石不足", Play.Show());
	}

	[Fact]
	public void BuyingAChipFragmentSpendsItsPriceAddsOneFragmentAndMarksTheOfferSold()
	{
		Open();
		var item = Engine.FindAll<HomeShopChipItem>().Last();
		GamePlayerData.AddDiamond(item.price);
		Press(item, "Buy");
		Assert.Equal(0, GamePlayerData.GetDiamond());
		Assert.Equal(1, ChipLocalityData.GetLocalityData(item.chipKey).debrisAmount);
		Assert.Contains("购买成功", Play.Show());
		// Buying the last chip offer sets only the fourth flag.
		Assert.Equal(new[] { false, false, false, true }, Day().shopChipDebrisBuyList);
		// A sold offer takes no diamonds and gives no fragment again today.
		GamePlayerData.AddDiamond(item.price);
		Press(item, "Buy");
		Assert.Equal((item.price, 1), (GamePlayerData.GetDiamond(), ChipLocalityData.GetLocalityData(item.chipKey).debrisAmount));
		Reopen();
		Assert.True(Engine.FindAll<HomeShopChipItem>().Last().soldGameObject.activeSelf);
	}

	[Fact]
	public void MoneyClaimPaysAfterTheVideoUntilTheDailyAllowanceIsUsed()
	{
		var shop = Open();
		Assert.Equal("剩余次数:10/10", shop.residueMoneyLabel.text);
		// Nine of ten claims are marked used, so one claim remains. It pays 1500 coins and the
		// label drops to 0/10.
		EditDay(d => d.shopAddMoneyGetNumber = 9);
		Press(shop, "Money");
		Assert.Equal(1500, GamePlayerData.GetMoney());
		Assert.Equal("剩余次数:0/10", shop.residueMoneyLabel.text);
		Assert.DoesNotContain("GlodFlyCanvas", Play.Show()); // coin icons fly, not copies of the button
		Press(shop, "Money");
		// A further press is refused with a message and pays nothing.
		Assert.Contains("次数不足", Play.Show());
		Play.Wait(0.1f);
		Assert.Equal(1500, GamePlayerData.GetMoney());
	}

	[Fact]
	public void DiamondClaimsFollowTheVipLevel()
	{
		// VIP data written before the scene loads gives an allowance of 11 diamond claims.
		var shop = Open(() => VipData.SetVipLocalityData(new VipUpgradeData { loginDay = 1, taskActive = 1, videoCount = 3, time = TimeManager.NowTime() }));
		Assert.Equal("剩余次数:11/11", shop.residueDiamondLabel.text);
		// With 10 used, the one remaining claim pays 100 diamonds and leaves 0/11.
		EditDay(d => d.shopAddDiamondGetNumber = 10);
		Press(shop, "Diamond");
		Assert.Equal(100, GamePlayerData.GetDiamond());
		Assert.Equal("剩余次数:0/11", shop.residueDiamondLabel.text);
		Press(shop, "Diamond");
		Assert.Equal(100, GamePlayerData.GetDiamond());
		Assert.Contains("次数不足", Play.Show());
	}

	[Fact]
	public void TankRerollDrawsNewOffersAfterTheVideoUpToTheDailyLimit()
	{
		var shop = Open();
		var tanks = Tanks();
		// Marking the first offer sold lets the test check that a reroll clears every sold flag.
		EditDay(d => d.shopTankDebrisBuyList[0] = true);
		Press(shop, "TankRefresh");
		Assert.NotEqual(tanks, Tanks());
		Assert.Equal(Day().shopTankDebrisList, Tanks());
		Assert.DoesNotContain(true, Day().shopTankDebrisBuyList);
		// After one reroll the label reads 2 of 3.
		Assert.Equal("立即刷新:(2/3)", shop.tankDebrisRefreshLabel.text);
		// With the count at the limit of 3, a reroll is refused and the offers stay as they were.
		EditDay(d => d.shopTankRefresh = 3);
		tanks = Tanks();
		Press(shop, "TankRefresh");
		Assert.Equal(tanks, Tanks());
		Assert.Contains("次数不足", Play.Show());
	}

	[Fact]
	public void ChipRerollDrawsNewOffersAfterTheVideoUpToTheDailyLimit()
	{
		var shop = Open();
		EditDay(d => d.shopChipDebrisBuyList[0] = true);
		Press(shop, "ChipRefresh");
		// shopClipRefresh counts chip rerolls. One press raises it to 1, and at 3 it stays 3 with
		// a refusal message.
		Assert.Equal(1, Day().shopClipRefresh);
		Assert.Equal(Day().shopChipDebrisList, Chips());
		Assert.DoesNotContain(true, Day().shopChipDebrisBuyList);
		Assert.Equal("立即刷新:(2/3)", shop.chipDebrisRefreshLabel.text);
		EditDay(d => d.shopClipRefresh = 3);
		Press(shop, "ChipRefresh");
		Assert.Equal(3, Day().shopClipRefresh);
		Assert.Contains("次数不足", Play.Show());
	}
}
