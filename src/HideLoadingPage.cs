/*
 * Before the first scene loads, creates a GameObject that is kept across scene loads and carries
 * CheckFrame. CheckFrame counts its Update calls and destroys only itself on the second one.
 */
using UnityEngine;

/// <summary>
/// 在进程挂载完成后，移除加载页面
/// </summary>
internal class HideLoadingPage : MonoBehaviour
{
    /// <summary>
    /// 游戏启动方法。在场景加载前执行。
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void OnGameLaunch()
    {
        GameObject hideLoadingPage = new GameObject("HideLoadingPage");
        hideLoadingPage.AddComponent<CheckFrame>();
        GameObject.DontDestroyOnLoad(hideLoadingPage);
    }
}

class CheckFrame : MonoBehaviour
{
    int frameCnt;

    void Update()
    {
        this.frameCnt++;
        if(frameCnt == 2)
        {
            Object.Destroy(this);
        }
    }
}
