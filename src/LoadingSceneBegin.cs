/*
 * Shows a timed progress bar that fills in _loadTime seconds and opens the DemoUI scene only after
 * both the bar has reached 100% and OnInitSuccess has been called, in either order; SetLoadPause
 * freezes the bar meanwhile.
 */
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;


public class LoadingSceneBegin : MonoBehaviour
{
    public Slider slider;

    public TextMeshProUGUI versions;

    public TextMeshProUGUI percentText;
    
    private float _loadTime = 2f;
    
    private bool _loadEnd;

    private float _plan;
    
    private bool _isLoadPause;

    // 控制面是否成功
    private bool _realNameSuccess;
    
    private void Start()
    {
        // 设置需要显示的text
        versions.text = "V1.0.1";
        percentText.text = "0%";
        slider.value = 0; // 一定要需要初始化为0
    }

    private void Update()
    {
        if (!_loadEnd && !_isLoadPause)
        {
            // Adds 100 / _loadTime percent per second, so with _loadTime 2 a 60 fps frame adds
            // about 0.83 and the bar fills in two seconds.
            _plan += 100 * Time.deltaTime / _loadTime;
            if (_plan >= 100)
            {
                _plan = 100;
                _loadEnd = true;
                // Reached at most once, since _loadEnd then stops this block; if init has not
                // succeeded yet, nothing opens here and the scene opens later from OnInitSuccess.
                OpenMainScene();
            }

            var planInt = (int)Mathf.Floor(_plan);
            if (planInt >= 100)
            {
                planInt = 100;
            }

            percentText.text = planInt + "%";
            slider.value = planInt / 100f;
        }
    }

    private void OpenMainScene()
    {
        // 等待加载完毕
        if (_loadEnd && _realNameSuccess)
        {
            StartCoroutine(OpenScene("DemoUI"));
        }
    }

    // 打开场景
    // 这是一个异步的方法哦
    private IEnumerator OpenScene([NotNull] string sceneName)
    {
        // Single mode replaces every open scene with the new one; the loop only waits frames until
        // the handle reports done.
        var handle = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        while (!handle.isDone)
        {
            yield return null;
        }
    }
    
    // 初始化新风控成功之后的回调
    public void OnInitSuccess()
    {
        _realNameSuccess = true;
        OpenMainScene();
    }
    
    // 设置是否加载暂停
    public void SetLoadPause(bool isPause)
    {
        _isLoadPause = isPause;
    }
}
