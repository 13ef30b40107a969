/*
 * Loads the 3v3 scene or the chicken mode scene, each named in the inspector.
 */
using UnityEngine;
using BridaRa.Dialog;
using UnityEngine.SceneManagement;

public class MorePatternView : DialogBase
{
    public string mode3v3;
    public string chickenMode;

    public void startMode3v3()
    {
        SceneManager.LoadScene(mode3v3);
    }

    public void startChickenMode()
    {
        SceneManager.LoadScene(chickenMode);
    }
}
