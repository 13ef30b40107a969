/*
 * Tests the home settings side panel and its SetView dialog: the panel's slide in and out, opening
 * the sign, achievement and set dialogs, the sound and vibration toggles with their saved state,
 * and the protocol buttons. OpenSetView opens the panel, then SetView from it, and waits half a
 * second before returning the dialog.
 */
using System;
using System.IO;
using System.Linq;
using BridaRa.Dialog;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SettingsTests
{
	static SetView OpenSetView()
	{
		// SetView is opened through SettingView, so the settings panel has to be opened first.
		Play.Call("HomePlayManage.OpenSettingView");
		Play.Call("SettingView.OpenSetView");
		Play.Wait(0.5f);
		return Play.Find<SetView>();
	}

	[Fact]
	public void SettingsPanelSlidesInOpensItsDialogsAndSlidesOutHidden()
	{
		Play.Start("DemoUI");
		var home = Play.Find<HomePlayManage>();
		var panel = home.settingGameObject;
		Assert.False(panel.activeSelf);
		Play.Call("HomePlayManage.OpenSettingView");
		Assert.True(panel.activeSelf);
		Assert.False(home.topDataRoot.activeSelf);
		// Right after opening, the panel is mid-slide between x -163 and -1 with the top data
		// hidden. After 0.3 s it rests at 0.
		Assert.InRange(panel.transform.localPosition.x, -163f, -1f);
		Play.Wait(0.3f);
		Assert.Equal(0, panel.transform.localPosition.x);
		foreach (var (button, view) in new[] { ("Sign", typeof(SignView)), ("Achievement", typeof(AchievementView)), ("Set", typeof(SetView)) })
		{
			EventSystem.Click(panel.transform.Find(button).gameObject);
			Play.Wait(0.5f);
			// The dialog is matched by its exact runtime type. Each one is closed and waited out
			// before the next button is pressed.
			var dialog = Engine.FindAll<DialogBase>().FirstOrDefault(d => d.GetType() == view);
			Assert.NotNull(dialog);
			dialog.CloseView();
			Play.Wait(0.5f);
		}
		EventSystem.Click(panel.transform.Find("Close").gameObject);
		// After Close the panel is still active at 0.1 s. By 0.3 s it is hidden at x -163, and the
		// top data and changePanelHurdle are shown again.
		Play.Wait(0.1f);
		Assert.True(panel.activeSelf);
		Play.Wait(0.2f);
		Assert.False(panel.activeSelf);
		Assert.Equal(-163, panel.transform.localPosition.x);
		Assert.True(home.topDataRoot.activeSelf);
		Assert.True(home.changePanelHurdle.activeSelf);
	}

	[Fact]
	public void SoundTurnsOffAndOnWithItsIconAndTheChoiceSurvivesARestart()
	{
		Play.Start("DemoUI");
		var bgm = Play.Find<Bgm>();
		var view = OpenSetView();
		Assert.Same(view.openSprite, view.soundImage.sprite);
		// Turning sound off stops the music, clears bgm.openSound and swaps the icon to
		// closeSprite.
		Play.Call("SetView.OnChangeSoundClick");
		Assert.False(bgm.sound.isPlaying);
		Assert.False(bgm.openSound);
		Assert.Same(view.closeSprite, view.soundImage.sprite);
		Engine.Quit();
		// After the restart, the saved choice keeps the music stopped and the icon closed until
		// toggled on again.
		Program.Start("DemoUI", Application.persistentDataPath);
		bgm = Play.Find<Bgm>();
		Assert.False(bgm.sound.isPlaying);
		view = OpenSetView();
		Assert.Same(view.closeSprite, view.soundImage.sprite);
		Play.Call("SetView.OnChangeSoundClick");
		Assert.True(bgm.sound.isPlaying);
		Assert.True(bgm.openSound);
		Assert.Same(view.openSprite, view.soundImage.sprite);
	}

	[Fact]
	public void VibrationFlipsItsSavedSettingAndIcon()
	{
		Play.Start("DemoUI");
		var view = OpenSetView();
		Play.Call("SetView.OnChangeShakeClick");
		// The setting is read back with a default fallback. Each OnChangeShakeClick flips
		// openShake together with the shake icon.
		Assert.False(ES3.Load("SoundSetData", new SetView.SoundSetData()).openShake);
		Assert.Same(view.closeSprite, view.shakeImage.sprite);
		Play.Call("SetView.OnChangeShakeClick");
		Assert.True(ES3.Load("SoundSetData", new SetView.SoundSetData()).openShake);
		Assert.Same(view.openSprite, view.shakeImage.sprite);
	}

	[Fact]
	public void ProtocolAndPrivacyButtonsReachTheSdk()
	{
		Play.Start("DemoUI");
		OpenSetView();
		var log = new StringWriter();
		var output = Console.Out;
		// Console output is captured so the messages the protocol calls write can be checked. The
		// finally block restores the writer even if a call throws.
		Console.SetOut(log);
		try
		{
			Play.Call("SetView.OpenUserProtocol");
			Play.Call("SetView.OpenPrivacyProtocol");
			Play.Call("SetView.OpenPrivacySettingWindow");
		}
		finally
		{
			Console.SetOut(output);
		}
		Assert.Contains("open user protocol", log.ToString());
		Assert.Contains("open privacy protocol", log.ToString());
		Assert.Contains("open personal privacy settings window", log.ToString());
	}
}
