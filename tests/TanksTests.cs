/*
 * Covers the tank lineup and garage, the tank detail view with unlock, upgrade and select, and
 * chips with their tank slots. Home starts DemoUI with an optional hook that writes save data
 * before the scene reads it. Lineup saves the main, left and right tank names with an unlocked
 * list, and Saved reads the current record back. Tap clicks a path under the DemoUI instance, Row
 * finds a component by its label text, and OpenDetail and DragListTank open the tank page before
 * acting.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TanksTests
{
	static void Home(Action save = null) => Play.Start("DemoUI", save);

	/// <summary>
	/// An empty string marks an empty slot. The params names become the unlocked list.
	/// </summary>
	static void Lineup(string main, string left, string right, params string[] unlocked) => ES3.Save(TankUnlockData.key,
		new TankUnlockData { mainOfficerTankName = main, leftAssistantOfficerTankName = left, rightAssistantOfficerTankName = right, tankUnlockList = unlocked.ToList() });

	static TankUnlockData Saved => TankUnlockData.GetTankUnlockData();

	static void Tap(string path)
	{
		// Paths are resolved from the DemoUI(Clone) root. The half-second wait lets the opened
		// view appear.
		EventSystem.Click(GameObject.Find("DemoUI(Clone)").transform.Find(path).gameObject);
		Play.Wait(0.5f);
	}

	/// <summary>
	/// First throws when no row's label matches, which fails the test.
	/// </summary>
	static T Row<T>(Func<T, TMP_Text> label, string text) where T : Component => Engine.FindAll<T>().First(r => label(r).text == text);

	static TankExplainView OpenDetail(string tank)
	{
		Play.Call("HomeViewH.TankPageClick");
		// The lineup card under the "Main" parent is skipped, so the list entry for the tank is
		// clicked.
		var item = Engine.FindAll<HomeTankItem>().First(i => i.selfTankName == tank && i.transform.parent.name != "Main");
		EventSystem.Click(item.gameObject);
		Play.Wait(0.5f);
		return Play.Find<TankExplainView>();
	}

	// The list has no layout here: every row sits at the origin, so the other rows are moved aside.
	static void DragListTank(string tank, Vector2 slot)
	{
		Play.Call("HomeViewH.TankPageClick");
		foreach (var row in Engine.FindAll<TankItemH>().Where(i => i.tankName != tank))
		{
			// Moving the other rows to y -1000 leaves the chosen row as the only one under a press
			// at the origin.
			row.transform.position = new Vector3(0, -1000, 0);
		}
		// Press, step, drag to the slot, step, then release, so the drag is seen across separate
		// frames.
		EventSystem.Press(Engine.FindAll<TankItemH>().First(i => i.isUnlock && i.tankName == tank).gameObject, Vector2.zero);
		Engine.Step();
		EventSystem.Drag(slot);
		Engine.Step();
		EventSystem.Release(slot);
		Play.Wait(0.5f);
	}

	[Fact]
	public void HomeShowsTheLineupTurningOnItsOwnAndByADrag()
	{
		Home();
		var home = Play.Find<HomePlayManage>();
		// The default lineup has only a main tank, so only the main preview root has a child.
		Assert.Equal(1, home.showMainPreviewRoot.transform.childCount);
		Assert.Equal(0, home.showLeftPreviewRoot.transform.childCount + home.showRightPreviewRoot.transform.childCount);
		var yaw = home.showMainPreviewRoot.transform.localEulerAngles.y;
		Play.Wait(1);
		Assert.NotEqual(yaw, home.showMainPreviewRoot.transform.localEulerAngles.y);
		Input.SetMouse(Vector3.zero, true);
		Engine.Step();
		yaw = home.showMainPreviewRoot.transform.localEulerAngles.y;
		Input.SetMouse(new Vector3(40, 0, 0), true);
		Play.Wait(0.5f);
		// A 40-unit drag right turns the main preview by 320 mod 360, that is 40° back. The exact
		// expected value shows the preview does not turn by itself while held.
		Assert.Equal((yaw + 320) % 360, home.showMainPreviewRoot.transform.localEulerAngles.y, 2);

		// tank1 is main, tank3 left and tank2 right, all three unlocked.
		Home(() => Lineup("tank1", "tank3", "tank2", "tank3", "tank1", "tank2"));
		home = Play.Find<HomePlayManage>();
		Assert.All(new[] { home.showLeftPreviewRoot, home.showMainPreviewRoot, home.showRightPreviewRoot }, r => Assert.Equal(1, r.transform.childCount));
		Assert.Equal("飞弹战车", home.mainTankIntroduceData.tankName.text);
		// A side tank dragged left and then back right turns on from its own angle.
		Input.SetMouse(new Vector3(-300, 0, 0), true);
		Engine.Step();
		// The angle is read after pressing at -300, over the left preview. The expected +30 after
		// dragging to -340 and back to -290 is measured from that preview's own angle.
		yaw = home.showLeftPreviewRoot.transform.localEulerAngles.y;
		Input.SetMouse(new Vector3(-340, 0, 0), true);
		Play.Wait(0.1f);
		Input.SetMouse(new Vector3(-290, 0, 0), true);
		Play.Wait(0.5f);
		Assert.Equal((yaw + 30) % 360, home.showLeftPreviewRoot.transform.localEulerAngles.y, 2);
		Input.SetMouse(new Vector3(-290, 0, 0), false);
		Engine.Step();
		Play.Call("HomeViewH.TankPageClick");
		var play = Play.Find<TankPlayH>();
		Assert.Equal(new[] { "扫射战车", "飞弹战车", "环射战车" }, new[] { play.leftLabel.text, play.mainLabel.text, play.rightLabel.text });
		yaw = play.showLeftPreviewRoot.transform.eulerAngles.y;
		Play.Wait(1);
		// On the tank page the left preview turns 330 mod 360 in one second, that is 30° back per
		// second.
		Assert.Equal((yaw + 330) % 360, play.showLeftPreviewRoot.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void SlotsTakeAnUnlockedTankSwapAndEmptyAndTheChoiceIsSaved()
	{
		Home(() => Lineup("tank3", "", "", "tank3", "tank1", "tank2"));
		Tap("Canvas/HomePlayManage/Lineup/LeftTouch");
		Assert.Equal("更换左副官坦克", Play.Find<ChangeTankView>().explainText.text);
		// Choosing tank1 for the left slot closes the change view, saves it and shows its preview.
		Row<ChangeTankViewItem>(r => r.tankName, "飞弹战车").ChangeButtonClick();
		Play.Wait(0.5f);
		Assert.Null(Play.Find<ChangeTankView>());
		Assert.Equal(("tank3", "tank1"), (Saved.mainOfficerTankName, Saved.leftAssistantOfficerTankName));
		Assert.Equal(1, Play.Find<HomePlayManage>().showLeftPreviewRoot.transform.childCount);

		Tap("Canvas/HomePlayManage/Lineup/MainTouch");
		// Putting tank1, already on the left, into the main slot swaps the two, giving main tank1
		// and left tank3.
		Row<ChangeTankViewItem>(r => r.tankName, "飞弹战车").ChangeButtonClick();
		Play.Wait(0.5f);
		Assert.Equal(("tank1", "tank3"), (Saved.mainOfficerTankName, Saved.leftAssistantOfficerTankName));

		Tap("Canvas/HomePlayManage/Lineup/LeftTouch");
		// Discharge empties the left slot in the save and removes its preview.
		Row<ChangeTankViewItem>(r => r.tankName, "扫射战车").DischargeButtonClick();
		Play.Wait(0.5f);
		Assert.Equal(("tank1", ""), (Saved.mainOfficerTankName, Saved.leftAssistantOfficerTankName));
		Assert.Equal(0, Play.Find<HomePlayManage>().showLeftPreviewRoot.transform.childCount);
	}

	[Fact]
	public void DraggingAListTankOntoASlotPutsItThere()
	{
		Home(() => Lineup("tank3", "", "", "tank3", "tank1"));
		// Releasing at (300, 200) drops the tank into the right slot, as both the save and the
		// page label confirm.
		DragListTank("tank1", new Vector2(300, 200));
		Assert.Equal(("tank3", "tank1"), (Saved.mainOfficerTankName, Saved.rightAssistantOfficerTankName));
		// Each card with a badge has its intro 14 units right of its place, however often it is refreshed.
		Assert.All(Engine.FindAll<HomeTankItem>().Where(i => i.officerRoot.activeSelf), i => Assert.Equal(14, i.tankIntroduceData.transform.localPosition.x));
		Assert.Equal("飞弹战车", Play.Find<TankPlayH>().rightLabel.text);
		Assert.Equal(1, Play.Find<TankPlayH>().showRightPreviewRoot.transform.childCount);
	}

	[Fact]
	public void TheListScrollsAgainWhenThePageClosesDuringADrag()
	{
		Home(() => Lineup("tank3", "", "", "tank3", "tank1"));
		Play.Call("HomeViewH.TankPageClick");
		var scroll = Play.Find<HomeTankManage>().scrollRect;
		EventSystem.Press(Engine.FindAll<TankItemH>().First(i => i.isUnlock).gameObject, Vector2.zero);
		Engine.Step();
		// Pressing a row turns off the list's vertical scroll. It must be on again after the page
		// is closed mid-drag, released later and reopened.
		Assert.False(scroll.vertical);
		Play.Call("HomeViewH.CloseTankPageClick");
		Play.Wait(1);
		EventSystem.Release(Vector2.zero);
		Play.Call("HomeViewH.TankPageClick");
		Play.Wait(0.5f);
		Assert.True(scroll.vertical);
	}

	[Fact]
	public void TheMainSlotNeverEmpties()
	{
		Home(() => Lineup("tank3", "", "", "tank3", "tank1"));
		Tap("Canvas/HomePlayManage/Lineup/RightTouch");
		// The right-slot chooser lists only tank1, because tank3 already fills the main slot.
		Assert.Equal(new[] { "飞弹战车" }, Engine.FindAll<ChangeTankViewItem>().Select(r => r.tankName.text).Where(n => n != ""));
		Play.Find<ChangeTankView>().CloseSelfView();
		Play.Wait(0.5f);

		// Dragging the main tank onto the left slot at (-300, 200) is refused with a message,
		// leaving main tank3 and the left slot empty.
		DragListTank("tank3", new Vector2(-300, 200));
		Assert.Contains("切换左副官失败", Play.Show());
		Assert.Equal(("tank3", ""), (Saved.mainOfficerTankName, Saved.leftAssistantOfficerTankName));
	}

	[Fact]
	public void GarageListsTheLineupAndTheUnlockedAndLockedTanks()
	{
		Home(() =>
		{
			Lineup("tank3", "tank1", "", "tank3", "tank1");
			// tank1 is unlocked at level 2 with 3 fragments. tank11 is locked with 4.
			TankLocalityData.SetLocalityData("tank1", new TankLocalityData { isUnlock = true, level = 2, debrisAmount = 3 });
			TankLocalityData.SetLocalityData("tank11", new TankLocalityData { debrisAmount = 4 });
		});
		Play.Call("HomeViewH.TankPageClick");
		var garage = Play.Find<HomeTankManage>();
		Assert.Equal("tank3", garage.mainOfficerRoot.GetComponentInChildren<HomeTankItem>().selfTankName);
		Assert.Equal("tank1", garage.leftAssistantOfficerRoot.GetComponentInChildren<HomeTankItem>().selfTankName);
		Assert.Equal(2, garage.unlockRoot.transform.childCount);
		// Two unlocked rows (tank3, tank1) and 15 locked rows are built.
		Assert.Equal(15, garage.notUnlockRoot.transform.childCount);
		var tank1 = garage.unlockRoot.transform.GetChild(1).GetComponent<HomeTankItem>();
		// tank1 shows progress 3/6 at level 2 with the assistant badge.
		Assert.Equal(("3/6", "2", "副官"), (tank1.proLabel.text, tank1.levelLabel.text, tank1.officerText.text));
		Assert.Same(tank1.commonSprite, tank1.traitImage.sprite);
		var tank11 = Engine.FindAll<HomeTankItem>().First(i => i.selfTankName == "tank11");
		// The locked tank11 shows 4 of 5 fragments with the not-unlocked sprite.
		Assert.Equal(("4/5", "激光战车"), (tank11.proLabel.text, tank11.tankIntroduceData.tankName.text));
		Assert.Same(tank11.notUnlockSprite, tank11.traitImage.sprite);
	}

	[Fact]
	public void DetailShowsATankStepsThroughTheTanksAndUnlocksOrUpgradesForFragments()
	{
		Home(() => TankLocalityData.SetLocalityData("tank1", new TankLocalityData { debrisAmount = 11 }));
		var view = OpenDetail("tank1");
		// With 11 fragments against an unlock cost of 5, the progress label reads 11/5.
		Assert.Equal(("飞弹战车", "100", "2000", "5", "100", "解锁", "11/5"), (view.previewNameLabel.text, view.attackLabel.text, view.bloodLabel.text,
			view.speedLabel.text, view.combatText.text, view.upgradeLabel.text, view.proLabel.text));
		Assert.Equal(new[] { false, true, true, true, true, true }, view.tankExplainViewItemList.Select(i => i.unlockRoot.activeSelf));
		Assert.Equal("LV.5解锁", view.tankExplainViewItemList[1].unlockLevelText.text);
		view.OnRightPreviewClick();
		Assert.Equal("环射战车", view.previewNameLabel.text);
		view.OnLeftPreviewClick();
		view.CommonSkillClick1(view.generalAttackImage1.transform);
		Assert.Equal("向前发射4发小飞弹", view.skillDescribeLabel.text);
		view.PassivitySkillClick2(view.tankExplainViewItemList[1].transform);
		Assert.Equal("射速+10%", view.skillDescribeLabel.text);

		view.UnlockClick();
		Play.Wait(0.5f);
		Assert.Contains("tank1", Saved.tankUnlockList);
		// Unlocking spends 5 fragments (11 → 6), sets level 1 and adds tank1 to the unlock list.
		Assert.Equal((true, 1, 6), (TankLocalityData.GetLocalityData("tank1").isUnlock, TankLocalityData.GetLocalityData("tank1").level, TankLocalityData.GetLocalityData("tank1").debrisAmount));
		var upgrade = view.tankUpgradeView;
		Assert.True(upgrade.gameObject.activeSelf && upgrade.unlockGameObject.activeSelf && upgrade.selectGameObject.activeSelf);
		// Selecting makes tank1 the main tank and moves the previous main, tank3, to the left
		// slot.
		upgrade.SelectClick();
		Play.Wait(0.5f);
		Assert.Equal(("tank1", "tank3"), (Saved.mainOfficerTankName, Saved.leftAssistantOfficerTankName));
		Assert.False(upgrade.gameObject.activeSelf);

		view.UnlockClick();
		Play.Wait(0.5f);
		// A second UnlockClick upgrades instead, to level 2 with 6 − 5 = 1 fragment left.
		Assert.Equal((2, 1), (TankLocalityData.GetLocalityData("tank1").level, TankLocalityData.GetLocalityData("tank1").debrisAmount));
		// The upgrade view shows attack 100 +50 and blood 2000 +500 for level 2.
		Assert.Equal(("100", "+50", "2000", "+500", "LV.2"), (upgrade.attackLabel.text, upgrade.addAttackLabel.text, upgrade.bloodLabel.text, upgrade.addBloodLabel.text, view.previewLevelLabel.text));
	}

	[Fact]
	public void TooFewFragmentsRefuseTheUnlock()
	{
		// Four fragments are one short of the 5 needed, so nothing is spent and no upgrade view
		// opens.
		Home(() => TankLocalityData.SetLocalityData("tank1", new TankLocalityData { debrisAmount = 4 }));
		var view = OpenDetail("tank1");
		view.UnlockClick();
		Play.Wait(0.5f);
		Assert.Contains("碎片不足", Play.Show());
		Assert.Equal((false, 4), (TankLocalityData.GetLocalityData("tank1").isUnlock, TankLocalityData.GetLocalityData("tank1").debrisAmount));
		Assert.DoesNotContain("tank1", Saved.tankUnlockList);
		Assert.False(view.tankUpgradeView.gameObject.activeSelf);
	}

	[Fact]
	public void ATankSavedUnderAKeyOtherThanItsNameShowsAndSpendsThatRecord()
	{
		Home(() =>
		{
			// tank1's key is changed before the scene, so its fragments and unlock state live
			// under "missile". Unlocking there takes 11 to 6.
			TankConfig.GetTankConfig("tank1").tankKey = "missile";
			TankLocalityData.SetLocalityData("missile", new TankLocalityData { debrisAmount = 11 });
		});
		var view = OpenDetail("tank1");
		Assert.Equal("11/5", view.proLabel.text);
		view.UnlockClick();
		Play.Wait(0.5f);
		Assert.Equal((true, 6), (TankLocalityData.GetLocalityData("missile").isUnlock, TankLocalityData.GetLocalityData("missile").debrisAmount));
		Assert.Equal("6/5", view.proLabel.text);
	}

	[Fact]
	public void ChipsUnlockAndUpgradeForFiveFragments()
	{
		Home(() => ChipLocalityData.SetLocalityData("chip2", new ChipLocalityData { debrisAmount = 10 }));
		Play.Call("HomeViewH.ChipPageClick");
		Assert.Equal(4, Play.Find<HomeChipManager>().itemRoot.transform.childCount);
		var chip = Row<HomeChipItem>(i => i.labelName, "冷酷");
		Assert.Equal(("10/5", "LV.1", "解锁", "暴击率+3%"), (chip.proLabel.text, chip.levelLabel.text, chip.upgradeLabel.text, chip.currentProperty.text));
		// Unlocking spends 5 of the 10 fragments and records chip2 as unlocked. The second click
		// upgrades to level 2 with 10 − 5 − 5 = 0 left.
		EventSystem.Click(chip.unlockButton.gameObject);
		Play.Wait(0.5f);
		Assert.Equal(new[] { "chip2" }, ChipUnlockData.GetChipUnlockData().chipUnlockList);
		Assert.Equal(("1级", "暴击率+3%"), (Play.Find<HomeChipUpgrade>().levelLabel.text, Play.Find<HomeChipUpgrade>().currentProperty.text));
		Play.Find<HomeChipUpgrade>().CloseView();
		EventSystem.Click(chip.unlockButton.gameObject);
		Play.Wait(0.5f);
		Assert.Equal(("2级", "0/5", "升级"), (Play.Find<HomeChipUpgrade>().levelLabel.text, chip.proLabel.text, chip.upgradeLabel.text));
		// With 0 of 5 fragments the button is no longer interactable.
		Assert.False(chip.unlockButton.interactable);

		Tap("Canvas/HomeChipManager/Close");
		Play.Click("ChipViewButton");
		// After the upgrade, the chip view lists chip2 first at level 2.
		var first = Play.Find<ChipView>().itemRoot.transform.GetChild(0).GetComponent<HomeChipItem>();
		Assert.Equal(("冷酷", "LV.2"), (first.labelName.text, first.levelLabel.text));
	}

	[Fact]
	public void FewerThanFiveChipFragmentsRefuse()
	{
		Home(() => ChipLocalityData.SetLocalityData("chip1", new ChipLocalityData { debrisAmount = 4 }));
		Play.Call("HomeViewH.ChipPageClick");
		var chip = Row<HomeChipItem>(i => i.labelName, "强烈");
		// With 4 fragments the button is disabled, and calling UnlockClick directly is refused as
		// well.
		Assert.False(chip.unlockButton.interactable);
		chip.UnlockClick();
		Play.Wait(0.5f);
		Assert.Null(Play.Find<HomeChipUpgrade>());
		Assert.Equal((false, 4), (ChipLocalityData.GetLocalityData("chip1").isUnlock, ChipLocalityData.GetLocalityData("chip1").debrisAmount));
	}

	[Fact]
	public void AnOpenSlotTakesAnUnlockedChip()
	{
		Home(() =>
		{
			// chip1 and chip3 are unlocked, and chip3 is at level 2.
			ChipUnlockData.SetChipUnlockData(new ChipUnlockData { chipUnlockList = { "chip1", "chip3" } });
			ChipLocalityData.SetLocalityData("chip3", new ChipLocalityData { isUnlock = true, level = 2 });
		});
		var slot = OpenDetail("tank3").tankExplainChipItemList[0];
		Assert.False(slot.chipImage.gameObject.activeSelf);
		EventSystem.Click(slot.gameObject);
		Play.Wait(0.5f);
		Assert.Equal(2, Play.Find<ChangeChipView>().itemRoot.transform.childCount);
		var row = Row<ChangeChipViewItem>(i => i.propertyLabel, "血量");
		// The level-2 chip3 row offers +300 blood.
		Assert.Equal("+300", row.addLabel.text);
		EventSystem.Click(row.gameObject);
		Play.Wait(0.5f);
		// Choosing from the first slot stores chip3 as chip1Name, closes the chooser and shows the
		// chip image.
		Assert.Equal("chip3", ChipUseData.GetChipUseData().chip1Name);
		Assert.Null(Play.Find<ChangeChipView>());
		Assert.True(slot.chipImage.gameObject.activeSelf);
		Assert.Same(slot.commonChip, slot.chipBgImage.sprite);
	}

	[Fact]
	public void AClosedSlotOrNoChipsRefuse()
	{
		Home();
		var view = OpenDetail("tank3");
		// The second slot is still locked and shows its locked message. The first slot, with no
		// unlocked chips, shows the no-chip message and opens no chooser.
		EventSystem.Click(view.tankExplainChipItemList[1].gameObject);
		Play.Wait(0.5f);
		Assert.Contains("第5关解锁", Play.Show());
		EventSystem.Click(view.tankExplainChipItemList[0].gameObject);
		Play.Wait(0.5f);
		Assert.Contains("暂无芯片", Play.Show());
		Assert.Null(Play.Find<ChangeChipView>());
	}
}
