/*
 * Drives the game's test and preview scenes through the Play and Engine harness. Each test starts
 * one scene with Play.Start, clicks UI objects, and advances simulated time so that animations and
 * timed steps can run. It then checks the Play.Show text dump, component fields, PlayerPrefs and
 * the scenes requested. The last test writes a minimal spreadsheet package to the persistent data
 * folder and checks how ExcelTool reads cells and converts their text.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BridaRa;
using BridaRa.Dialog;
using DefaultNamespace;
using GameMode;
using TDSTK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class TestScenesTests
{
	/// <summary>
	/// Finds the object by bare name and clicks it through EventSystem. GameObject.Find returns
	/// null when no active object has that name.
	/// </summary>
	static void Click(string name) => EventSystem.Click(GameObject.Find(name));

	[Fact]
	public void DialogButtonsOpenTheTestDialogsWithTheirDataAndTheLabelCountsThem()
	{
		Play.Start("TestDialog");
		Click("TestOpenDialog");
		Play.Wait(0.1f);
		// The count still reads 0 after 0.1 s and reads 1 after 0.5 s. So the counter changes only
		// once the open animation has run.
		Assert.Contains("Count: 当前弹窗数量:0", Play.Show());
		Play.Wait(0.4f);
		Assert.Contains("Count: 当前弹窗数量:1", Play.Show());
		Assert.Contains("ValueTypeDataTestDialog(Clone)/Data: 空数据", Play.Show());
		// These two calls open two more dialogs back to back, so three are open at the next check.
		// Closing the object-data dialog brings the count back to 2.
		Play.Call("TestDialogScene.TestValueTypeDataDialog");
		Play.Call("TestDialogScene.TestObjectDataDialog");
		Play.Wait(0.5f);
		var shown = Play.Show();
		Assert.Contains("ValueTypeDataTestDialog(Clone)/Data: 123456", shown);
		Assert.Contains("ObjectDataTestDialog(Clone)/Data: 字符串部分, 123456, 3.14", shown);
		Assert.Contains("Count: 当前弹窗数量:3", shown);
		Play.Find<ObjectDataTestDialog>().CloseView();
		Play.Wait(0.5f);
		Assert.Contains("Count: 当前弹窗数量:2", Play.Show());
	}

	[Fact]
	public void DialogOptionsSkipTheAnimationHideTheBackdropAndCloseOnABackdropTap()
	{
		Play.Start("TestDialog");
		Play.Call("TestDialogScene.TestOpenDialogWithoutAnim");
		// Opening without animation raises the count at once, with no wait in between.
		Assert.Equal(1, DialogManager.OpeningDialogCount);
		Play.Call("TestDialogScene.TestOpenDialogWithoutBlackMask");
		Play.Wait(0.5f);
		var managers = Engine.FindAll<DialogManager>().ToList();
		// Each open dialog has its own DialogManager. The first one shows its BlackMark backdrop
		// and the second, opened without a mask, has it inactive.
		Assert.Equal(new[] { true, false }, managers.Select(m => m.transform.Find("BlackMark").gameObject.activeSelf));
		// Tapping the first backdrop leaves the count at 2, because that dialog was not opened
		// with the tap-to-close option.
		EventSystem.Click(managers[0].transform.Find("BlackMark").gameObject);
		Play.Wait(0.5f);
		Assert.Equal(2, DialogManager.OpeningDialogCount);
		Play.Call("TestDialogScene.TestOpenDialogCloseWhenTapBlackMask");
		Play.Wait(0.5f);
		var last = Engine.FindAll<DialogManager>().Last();
		EventSystem.Click(last.transform.Find("BlackMark").gameObject);
		Play.Wait(0.1f);
		EventSystem.Click(last.transform.Find("BlackMark").gameObject); // a second tap while it closes
		Play.Wait(0.5f);
		// Assert.False uses Unity's bool conversion, which is false once the object is destroyed.
		// The count returning to 2 shows that the double tap closed only one dialog.
		Assert.False(last);
		Assert.Equal(2, DialogManager.OpeningDialogCount);
	}

	[Fact]
	public void ADialogCanvasWithoutAnAnimationOpensAndClosesAtOnce()
	{
		Play.Start("TestDialog");
		// Removes the Animation from the Content child of the loaded prefab. The frame step lets
		// Destroy take effect, so later instances have no animation and the counts change within
		// the click itself.
		UnityEngine.Object.Destroy(Resources.Load<GameObject>("Prefabs/DialogManagerCanvas").transform.Find("Content").GetComponent<Animation>());
		Engine.Step();
		Play.Click("TestOpenDialog");
		Assert.Equal(1, DialogManager.OpeningDialogCount);
		Play.Click("ValueTypeDataTestDialog(Clone)/Close");
		Assert.Equal(0, DialogManager.OpeningDialogCount);
		Assert.Null(Play.Find<DialogManager>());
	}

	[Fact]
	public void ToastButtonsShowAndHideAndWaitingHidesAfterTwoSeconds()
	{
		Play.Start("TestToastAndWaiting");
		Click("ShowToastShortMessageNoAutoHide");
		// Waits 3 s, longer than the auto-hide delay seen below, to show that this message stays.
		Play.Wait(3);
		Assert.Contains("Message: 消息不会自动隐藏", Play.Show());
		Play.Call("TestToastAndWaitingScene.HideToastWithoutFade");
		// Hiding without fade removes the message immediately, with no wait.
		Assert.DoesNotContain("消息", Play.Show());
		Play.Call("TestToastAndWaitingScene.ShowToastShortMessage");
		Play.Wait(1);
		Assert.Contains("Message: 这是短信息", Play.Show());
		// The message is present at 1 s and gone at 2.5 s, so auto-hide happens somewhere in that
		// window.
		Play.Wait(1.5f);
		Assert.DoesNotContain("这是短信息", Play.Show());
		Play.Call("TestToastAndWaitingScene.ShowToastShortMessage");
		Play.Wait(0.5f);
		Click("HideToastWithFade");
		Click("ShowToastShortMessageWithoutFade"); // shown while the hide still fades
		Play.Wait(0.5f);
		Assert.Contains("Message: 没有淡入淡出的信息", Play.Show());
		// A message shown without fade during a fading hide must end at full opacity rather than
		// at the fade's alpha.
		Assert.Equal(1f, Play.Find<Toast>().toastCanvasGroup.alpha);
		Play.Call("TestToastAndWaitingScene.ShowWaiting");
		// Waiting must still show at 1.9 s and be gone at 2.1 s, which brackets the hide at about
		// two seconds.
		Play.Wait(1.9f);
		Assert.True(Waiting.IsShowing);
		Play.Wait(0.2f);
		Assert.False(Waiting.IsShowing);
	}

	[Fact]
	public void BossLifebarDrainsLayerByLayerToTheRedLast()
	{
		Play.Start("TestBossLifebar");
		var bar = Play.Find<BossLifebar>();
		Play.Wait(1);
		// After 1 s the tenth layer is about half drained.
		Assert.Equal("X10", bar.levelLabel.text);
		Assert.InRange(bar.outsideSlider.value, 0.45f, 0.55f);
		Play.Wait(1.2f);
		Assert.Equal("X9", bar.levelLabel.text);
		// Once a layer is lost, the outer bar uses orangeLifeBar and the interior shows
		// greedLifeBar as the layer beneath it.
		Assert.Same(bar.orangeLifeBar, bar.outsideImage.sprite);
		Assert.Same(bar.greedLifeBar, bar.interiorImage.sprite);
		Play.Wait(0.5f);
		Assert.InRange(bar.outsideSlider.value, 0.6f, 0.9f);
		// The refresh that crosses into the next layer shows that layer all but full.
		while (bar.levelLabel.text == "X9") Engine.Step();
		// Stepping one frame at a time reads the slider on the exact frame the label changes.
		Assert.InRange(bar.outsideSlider.value, 0.95f, 1f);
		// After 18 s more the bar reaches X1. It uses redLifeBar and hides the interior slider,
		// since no layer lies below.
		Play.Wait(18);
		Assert.Equal("X1", bar.levelLabel.text);
		Assert.Same(bar.redLifeBar, bar.outsideImage.sprite);
		Assert.False(bar.interiorSliderGameObject.activeSelf);
	}

	[Fact]
	public void FontCheckShowsTheDigits()
	{
		Play.Start("TextFont");
		Play.Wait(0.1f);
		Assert.Contains("Canvas/Label: 0123456789", Play.Show());
	}

	[Fact]
	public void TankPreviewStepsThroughTheTanksAndDevModeSpawnsTheSavedOne()
	{
		Play.Start("TankPreview");
		Play.Wait(1);
		var tanks = Play.Find<UnitPlayerManager>().unitPlayersList;
		// Unity appends "(Clone)" to instantiated objects, so the main player is an instance of
		// the first tank.
		Assert.Equal(tanks[0].name + "(Clone)", GameManager.GetMainPlayer().name);
		Play.Click("Next");
		Play.Wait(0.1f);
		// Using 1 % tanks.Count makes the check hold even when there is only one tank and Next
		// wraps to 0.
		Assert.Equal(1 % tanks.Count, PlayerPrefs.GetInt("currentTank"));
		Play.Click("Prev");
		// Two Prev clicks from index 1 wrap past 0 to the last tank. With 4 tanks, for example,
		// the index goes 1 → 0 → 3.
		Play.Click("Prev");
		Play.Wait(0.1f);
		Assert.Equal(tanks.Count - 1, PlayerPrefs.GetInt("currentTank"));
		// Only one UnitPlayer exists, so switching tanks removed the previous one.
		Assert.Equal(tanks[^1].name + "(Clone)", Assert.Single(Engine.FindAll<UnitPlayer>()).name);
		// Reloading the scene checks that the saved currentTank chooses which tank spawns.
		SceneManager.LoadScene("TankPreview");
		Play.Wait(1);
		Assert.Equal(tanks[^1].name + "(Clone)", GameManager.GetMainPlayer().name);
	}

	[Fact]
	public void EnemyPreviewStepsThroughTheEnemiesOfTheDatabase()
	{
		Play.Start("EnemyPreview");
		Play.Wait(0.1f);
		var enemies = UnitAIDB.Load();
		var point = GameObject.Find("SpawnPoint").transform;
		// The first database entry spawns first. Prev from index 0 wraps to the last entry, which
		// is placed at SpawnPoint, and Next wraps back to the first.
		Assert.Equal(enemies[0].name + "(Clone)", Assert.Single(Engine.FindAll<UnitAI>()).name);
		Play.Click("Prev");
		Play.Wait(0.1f);
		var shown = Assert.Single(Engine.FindAll<UnitAI>());
		Assert.Equal(enemies[^1].name + "(Clone)", shown.name);
		Assert.Equal(point.position, shown.transform.position);
		Play.Click("Next");
		Play.Wait(0.1f);
		Assert.Equal(enemies[0].name + "(Clone)", Assert.Single(Engine.FindAll<UnitAI>()).name);
	}

	[Fact]
	public void MorePatternViewHighlightsTheModeAndLoadsItsScenes()
	{
		Play.Start("DemoUI");
		Play.Click("MorePatternButton");
		Play.Wait(0.5f);
		var modes = Play.Find<CombatModeView>();
		// The second mode is highlighted at the start. Clicking Mode1 moves the highlight to the
		// first.
		Assert.Equal(new[] { false, true }, modes.selectImages.Select(i => i.enabled));
		Click("Mode1");
		Assert.Equal(new[] { true, false }, modes.selectImages.Select(i => i.enabled));
		Click("StartChicken");
		Engine.Step();
		// AskedScenes lists every scene load requested since start, in order.
		Assert.Equal(new[] { "DemoUI", "MatchingScene" }, Play.AskedScenes);
	}

	[Fact]
	public void ChickenMatchingFillsTenSlotsOneByOneThenSucceedsAndCloses()
	{
		Play.Start("MatchingScene");
		Play.Wait(0.06f);
		var items = Engine.FindAll<MatchingItem>().ToList();
		Assert.Equal(10, items.Count);
		Assert.Contains("Label: 匹配中", Play.Show());
		// After 0.06 s exactly one slot has been filled.
		Assert.Single(items, i => i.nameLabel.text != "");
		// The Time.time bound stops the loop at 3 s, so a stalled match fails the asserts instead
		// of hanging.
		while (items.Any(i => i.nameLabel.text == "") && Time.time < 3)
		{
			Engine.Step();
		}
		// All ten slots must fill between 0.9 and 2.4 s, and they are split five and five between
		// the two names.
		Assert.InRange(Time.time, 0.9f, 2.4f);
		Assert.Equal(5, items.Count(i => i.nameLabel.text == "坦克1"));
		Assert.Equal(5, items.Count(i => i.nameLabel.text == "坦克2"));
		Assert.Contains("Label: 匹配成功", Play.Show());
		// The view closes itself within 1.1 s after success.
		Play.Wait(1.1f);
		Assert.Null(Play.Find<ChickenMatchingView>());
	}

	[Theory]
	[InlineData("GoMainScene", "MainScene"), InlineData("StageMode", "EndlessRoad"), InlineData("WaveMode", "Waves"),
		InlineData("BossMode", "Boss"), InlineData("DemoStartGame", "EndlessRoad")]
	public void TestMenuButtonsLoadTheirScenes(string button, string scene)
	{
		Play.Start("TestUI");
		Click(button);
		Engine.Step();
		Assert.Equal(new[] { "TestUI", scene }, Play.AskedScenes);
	}

	[Fact]
	public void ExcelToolReadsTheFirstSheetAndConvertsCellText()
	{
		// The workbook is written under persistentDataPath, and the folder is created first in
		// case it does not exist.
		var file = Path.Combine(Application.persistentDataPath, "t.xlsx");
		Directory.CreateDirectory(Application.persistentDataPath);
		using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
		{
			// Each Put writes one XML part as a zip entry. Together they form the minimal package:
			// content types, the root relationship, the workbook, and its relationship to a single
			// sheet.
			void Put(string name, string xml)
			{
				using var w = new StreamWriter(zip.CreateEntry(name).Open());
				w.Write(xml);
			}
			const string ns = "http://schemas.openxmlformats.org/";
			Put("[Content_Types].xml", $"<Types xmlns=\"{ns}package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
			Put("_rels/.rels", $"<Relationships xmlns=\"{ns}package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"{ns}officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
			Put("xl/workbook.xml", $"<workbook xmlns=\"{ns}spreadsheetml/2006/main\" xmlns:r=\"{ns}officeDocument/2006/relationships\"><sheets><sheet name=\"Stages\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
			Put("xl/_rels/workbook.xml.rels", $"<Relationships xmlns=\"{ns}package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"{ns}officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
			// Cells use inline strings, so the package needs no shared-strings part.
			string Cell(string r, string s) => $"<c r=\"{r}\" t=\"inlineStr\"><is><t>{s}</t></is></c>";
			Put("xl/worksheets/sheet1.xml", $"<worksheet xmlns=\"{ns}spreadsheetml/2006/main\"><sheetData><row r=\"1\">{Cell("A1", "mode")}{Cell("B1", "waves")}{Cell("C1", "boss")}</row><row r=\"2\">{Cell("A2", "Boss")}{Cell("B2", "1,2||3")}{Cell("C2", "1")}</row></sheetData></worksheet>");
		}
		int columns = 0, rows = 0;
		var data = ExcelTool.ReadExcel(file, ref columns, ref rows);
		// Three columns and two rows, with the header row counted.
		Assert.Equal((3, 2), (columns, rows));
		Assert.Equal("mode", data[0][0]);
		Assert.Equal(GameModeType.Boss, ExcelTool.ToValue<GameModeType>((string)data[1][0]));
		// "1,2||3" becomes 1, 2, 3, so both comma and pipe act as separators and empty pieces are
		// dropped.
		Assert.Equal(new[] { 1, 2, 3 }, ExcelTool.ToValueArray<int>((string)data[1][1]));
		// A bool cell reads "1" as true, while the text "true" converts to false. Text that does
		// not parse as an int gives 0.
		Assert.True(ExcelTool.ToValue<bool>((string)data[1][2]));
		Assert.False(ExcelTool.ToValue<bool>("true"));
		Assert.Equal(0, ExcelTool.ToValue<int>("x"));
		Assert.Equal(new[] { 1.5f, 2f }, ExcelTool.ToValueArray<float>("1.5|2"));
		Assert.Equal("a", ExcelTool.ToValue<string>("a"));
		// An empty string yields an empty array rather than one empty item.
		Assert.Empty(ExcelTool.ToValueArray<string>(""));
		// Enum conversion is case-sensitive, so "boss" throws ArgumentException, while "Boss"
		// above parses.
		Assert.Throws<ArgumentException>(() => ExcelTool.ToValue<GameModeType>("boss"));
	}
}
