/*
 * Declares a dialog type with no members beyond DialogBase.
 */
using UnityEngine;
using BridaRa.Dialog;

public class OpenTreasureBoxView : DialogBase
{
}
