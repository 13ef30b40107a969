/*
 * Button handlers each load one named scene asynchronously in Single mode, which replaces the
 * scenes already loaded. OpenScene yields once per frame until the load operation reports it is
 * done.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public void GoMainScene()
    {
        StartCoroutine(OpenScene("MainScene"));
    }

    public void StageMode()
    {
        StartCoroutine(OpenScene("EndlessRoad"));
    }

    public void WaveMode()
    {
        StartCoroutine(OpenScene("Waves"));
    }

    public void BossMode()
    {
        StartCoroutine(OpenScene("Boss"));
    }

    private IEnumerator OpenScene([NotNull] string sceneName)
    {
        var handle = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        while (!handle.isDone)
        {
            yield return null;
        }
    }
}
