using UnityEngine;
using UnityEngine.EventSystems;
using BridaRa.Dialog;
using TDSTK;

/// <summary>
/// Pause dialog: exit goes home, recover resumes play and closes the view.
/// </summary>
public class PauseView : DialogBase
{
    public void ExitClick()
    {
        GameManager.LoadMainMenu();
    }

    public void RecoverClick()
    {
        TDSTK_UI.UIMainControl.TogglePause();
    }
}
