// The battle UI root: the menu button pauses and resumes play with the pause view; at the end of a battle
// a lost last life offers the revive view, and a win or a loss opens the settlement, which goes home on close.
using BridaRa.Dialog;
using TDSTK;
using UnityEngine;

namespace TDSTK_UI
{
	public static class UIMainControl
	{
		private static DialogBase _pauseView;

		[RuntimeInitializeOnLoadMethod]
		private static void Init() { TDS.OnGameOver += OnGameOver; }

		public static void TogglePause()
		{
			if (GameManager.GetInstance() == null || GameManager.IsGameOver()) return;
			if (GameManager.IsGamePlaying())
			{
				GameManager.PauseGame();
				Time.timeScale = 0;
				// Scaled time stands still, so the view opens without its popup animation.
				_pauseView = DialogManager.OpenDialog(Resources.Load<GameObject>("Prefabs/PauseView"), new DialogManager.Option { showPopupAnim = false });
			}
			else if (_pauseView)
			{
				GameManager.ResumeGame();
				Time.timeScale = 1;
				_pauseView.CloseView();
			}
		}

		private static void OnGameOver(bool won)
		{
			if (won || GameManager.GetPlayerLife() > 0)
			{
				OpenSettlement(won);
				return;
			}
			ResurgenceData data = new ResurgenceData { successCallback = GameManager.Resurgence, failCallback = () => OpenSettlement(false) };
			DialogManager.OpenDialogWithData(Resources.Load<GameObject>("Prefabs/ResurgenceView"), data);
		}

		private static void OpenSettlement(bool won)
		{
			SettlementData data = new SettlementData { isWin = won };
			data.awardDataList.Add(new AwardViewItemData { type = AwardType.COIN, amount = GameManager.GetGold() });
			data.awardDataList.Add(new AwardViewItemData { type = AwardType.DIAMOND, amount = GameManager.GetDiamond() });
			data.awardDataList.Add(new AwardViewItemData { type = AwardType.FRAGMENT, amount = GameManager.GetFragment() });
			DialogManager.OpenDialogWithData(Resources.Load<GameObject>("Prefabs/SettlementView"), data, dialog => GameManager.LoadMainMenu());
		}
	}
}
