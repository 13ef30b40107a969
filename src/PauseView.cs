using UnityEngine;
using UnityEngine.EventSystems;
using BridaRa.Dialog;
using TDSTK;

/// <summary>
/// Pause dialog. Both button handlers currently do nothing.
/// </summary>
public class PauseView : DialogBase
{
    public void ExitClick()
    {
    }

    public void RecoverClick()
    {
    }
}
