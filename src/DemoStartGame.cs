/*
 * On click, loads a scene asynchronously in Single mode, using a coroutine that yields once per
 * frame until the load is done.
 */
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoStartGame : MonoBehaviour
{
    public void onClick()
    {
        // index is fixed at 2, so every click takes the EndlessRoad case.
        int index = 2;
        switch (index)
        {
            case 0:
                StartCoroutine(OpenScene("Boss"));
                break;
            case 1:
                StartCoroutine(OpenScene("Waves"));
                break;
            case 2:
                StartCoroutine(OpenScene("EndlessRoad"));
                break;
        }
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
