/*
 * Covers the launch path: the hook that attaches CheckFrame to the hide-loading page, the loading
 * bar's timing and home-scene request, the age notice that pauses the bar, the no-network retry
 * dialog, DialogManager refusing a plain object, and the real-name callbacks reaching
 * LightGameRealName's events.
 */
using System.Linq;
using BridaRa;
using BridaRa.Dialog;
using ByteDance.Union;
using LightGameSDK.Service;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	[Fact]
	public void LaunchHookRunsBeforeTheSceneAndItsCheckFrameGoesOnTheSecondUpdate()
	{
		Play.Start();
		var page = GameObject.Find("HideLoadingPage");
		// CheckFrame is found by type name on the page right after start. One step later it is
		// gone, while the page object itself still exists.
		Assert.Contains(page.GetComponents<Component>(), c => c.GetType().Name == "CheckFrame");
		Engine.Step();
		Assert.True(page);
		Assert.DoesNotContain(page.GetComponents<Component>(), c => c.GetType().Name == "CheckFrame");
	}

	[Fact]
	public void LoadingBarFillsInTwoSecondsThenAsksForTheHomeScene()
	{
		Play.Start();
		Play.Wait(1);
		var shown = Play.Show();
		Assert.Contains("Versions: V1.0.1", shown);
		Assert.Contains("Message: InitSuccess", shown);
		// After one second the bar reads 48–52%, about half of a two-second fill, and only the
		// Loading scene has been requested.
		Assert.Matches("Percent: (4[89]|5[0-2])%", shown);
		Assert.Empty(Play.AskedScenes.Skip(1));
		var loading = Play.Find<LoadingSceneBegin>();
		Play.Wait(1.1f);
		Assert.Equal("100%", loading.percentText.text);
		Assert.Equal(1f, loading.slider.value);
		// By 2.1 s the bar is full, and exactly Loading then DemoUI have been requested.
		Assert.Equal(new[] { "Loading", "DemoUI" }, Play.AskedScenes);
	}

	[Fact]
	public void AgeNoticePausesTheBarUntilItsButtonIsPressed()
	{
		Play.Start();
		Play.Call("AgeLimitTips.onClick");
		var dialog = Play.Find<CustomDialog>();
		Assert.Equal("适龄提示", dialog.title.text);
		Assert.StartsWith("本游戏是一款趣味射击闯关类游戏", dialog.content.text);
		var percent = Play.Find<LoadingSceneBegin>().slider.value;
		Play.Wait(1);
		// The slider value is unchanged after a second while the age notice is open.
		Assert.Equal(percent, Play.Find<LoadingSceneBegin>().slider.value);
		// Pressing the notice button resumes the bar, and DemoUI is requested within 2.5 s.
		dialog.customButton.onClick.Invoke();
		Play.Wait(2.5f);
		Assert.Null(Play.Find<CustomDialog>());
		Assert.Contains("DemoUI", Play.AskedScenes);
	}

	[Fact]
	public void WithoutNetworkTheRetryDialogHoldsTheLoadUntilTheNetworkIsBack()
	{
		// Reachability is set to none before the scene starts, so the first check already fails.
		Play.Start(beforeScene: () => Application.internetReachability = NetworkReachability.NotReachable);
		Play.Wait(3);
		var dialog = Play.Find<CustomDialog>();
		Assert.Equal("当前无网络，请检测联网状态", dialog.content.text);
		Assert.Equal("重试", dialog.buttonLabel.text);
		Assert.DoesNotContain("DemoUI", Play.AskedScenes);
		// Retrying while still offline shows the same dialog again and requests nothing.
		dialog.customButton.onClick.Invoke();
		Play.Wait(1);
		Assert.Equal("当前无网络，请检测联网状态", Play.Find<CustomDialog>().content.text);
		// Once the network is reachable, the next retry closes the dialog and the load proceeds to
		// DemoUI.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Play.Find<CustomDialog>().customButton.onClick.Invoke();
		Play.Wait(1);
		Assert.Null(Play.Find<CustomDialog>());
		Assert.Contains("DemoUI", Play.AskedScenes);
	}

	[Fact]
	public void DialogManagerRefusesAViewWithoutDialogBase()
	{
		Play.Start(null);
		// An object without DialogBase yields null, and after one step no DialogManager remains.
		Assert.Null(DialogManager.OpenDialog(new GameObject("plain")));
		Engine.Step();
		Assert.Null(Play.Find<DialogManager>());
	}

	[Fact]
	public void RealNameCallbacksReachTheComponentEvents()
	{
		Play.Start();
		var realName = Play.Find<LightGameRealName>();
		bool? adult = null, checkedName = null;
		string failed = null;
		// Listeners are attached before the 0.2 s wait so the startup real-name result reaches
		// them.
		realName.onRealNameSuccess.AddListener(a => adult = a);
		realName.onRealNameFail.AddListener((code, message) => failed = code + message);
		realName.onCheckDeviceRealNameSuccess.AddListener((ok, teen) => checkedName = ok);
		Play.Wait(0.2f);
		Assert.True(adult);
		// The static global fail callback is routed to this instance's onRealNameFail with the
		// code and message.
		LGAbsRealName.GlobalRealNameFailCallback(3, "refused");
		Assert.Equal("3refused", failed);
		realName.CheckDeviceRealName();
		Play.Wait(0.2f);
		Assert.True(checkedName);
	}
}
