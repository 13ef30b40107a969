/*
 * Declares a dialog type that adds no members to DialogBase.
 */
using UnityEngine;
using BridaRa.Dialog;

public class MoneyPayView : DialogBase
{
}
