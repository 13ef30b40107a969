/*
 * Drives a layered boss health bar in which a slider shows progress within the current bar, a
 * label shows how many bars remain, and colours change from bar to bar. RefreshProgressBar
 * recolours only when the remaining count changes, then sets the slider. It then starts a
 * coroutine that, after decressingDelay, resizes the trailing bar to the front bar's width, so the
 * trailing bar catches up late.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossProgress : MonoBehaviour
{
    public Image barBg;

    public Image frontBar;

    public Image decressingBar;

    public Slider progressSlider;

    public TMPro.TextMeshProUGUI levelLabel;

    public List<Color> colorSets = new List<Color>();

    public float decressingDelay = 0.2f;

    private int residueLifeBar;

    public void RefreshProgressBar(float progress, int residue)
    {
        // residueLifeBar starts at 0, so a first call with residue 0 leaves the label and colours
        // untouched.
        if(residueLifeBar != residue)
        {
            residueLifeBar = residue;
            ChangeHpBarSprite();
        }

        progressSlider.value = progress;
        // The width is read now, right after the slider is set. Each call starts its own
        // coroutine, and each one applies the width captured by its own call.
        StartCoroutine(DelayDecressing(frontBar.rectTransform.rect.width));
    }

    private void ChangeHpBarSprite()
    {
        levelLabel.text = "X" + residueLifeBar.ToString();
        // At one bar or fewer, the background is hidden and the front bar takes the last colour in
        // colorSets.
        if(residueLifeBar <= 1)
        {
            barBg.gameObject.SetActive(false);
            frontBar.color = colorSets[^1];
        }
        else
        {
            // The last colour is left out of the cycle. With 4 colours and residue 5, index is 5 %
            // 3 = 2, so the background gets colorSets[2]. Index then becomes 3, which wraps to 0,
            // so the front bar gets colorSets[0].
            int index = residueLifeBar % (colorSets.Count - 1);
            barBg.color = colorSets[index];
            ++index;
            if(index == colorSets.Count - 1)
            {
                index = 0;
            }
            frontBar.color = colorSets[index];
        }
    }

    private IEnumerator DelayDecressing(float width)
    {
        yield return new WaitForSeconds(decressingDelay);
        decressingBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
    }
}
