// The battle UI root. For now it only pauses and resumes play (PlayerInput's menu button); the
// pause, revive and settlement views come later.
using TDSTK;
using UnityEngine;

namespace TDSTK_UI
{
	public static class UIMainControl
	{
		public static void TogglePause()
		{
			if (GameManager.GetInstance() == null || GameManager.IsGameOver()) return;
			if (GameManager.IsGamePlaying())
			{
				GameManager.PauseGame();
				Time.timeScale = 0;
			}
			else
			{
				GameManager.ResumeGame();
				Time.timeScale = 1;
			}
		}
	}
}
