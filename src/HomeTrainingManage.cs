/*
 * Declares an empty PanelInstance subclass with no members of its own.
 */
using UnityEngine;
using BridaRa.Dialog;

public class HomeTrainingManage : PanelInstance
{
}
