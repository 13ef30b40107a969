/*
 * Highlights one mode image; Start selects mode 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BridaRa;
using UnityEngine.Events;
using BridaRa.Dialog;

public class CombatModeView : DialogBase
{

    public List<Image> selectImages;

    private void Start()
    {
        ShowMode(2);   
    }

    /// <summary>
    /// Mode numbers are 1-based, so 2 enables index 1 only, and a number outside the list disables
    /// every image.
    /// </summary>
    public void ShowMode(int modeNumber)
    {
        for (int i = 0; i < selectImages.Count; i++)
        {
            selectImages[i].enabled = (i == modeNumber - 1);
        }
    }
}
