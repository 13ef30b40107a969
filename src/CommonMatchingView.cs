/*
 * Runs a self-advancing progress bar during matching until the MatchingEnd event arrives. The
 * handler stops the automatic progress, shows 100% and the success text, and closes the view after
 * 0.1 seconds. Update raises _currentProgress only while autoPlan is still true.
 */
using UnityEngine;
using DG.Tweening;
using BridaRa.Dialog;
using System.Collections;
using TMPro;
using UnityEngine.UI;

public class CommonMatchingView : DialogBase
{
    public TextMeshProUGUI matchingLabel;
    public Slider slider;
    public TextMeshProUGUI progressLabel;
    private float _currentProgress;
    public bool autoPlan = true;
    public float autoSpeed = 0.2f;

    void Start()
    {
        _currentProgress = 0;
        slider.value = _currentProgress;

        if (matchingLabel)
        {
            matchingLabel.text = "匹配中";
            progressLabel.text = _currentProgress.ToString() + "%";
        }
    }

    private void OnEnable()
    {
        BridaRa.EventManager.AddListener(GameUIEvent.MatchingEnd, MatchingEnd);
    }

    private void OnDisable()
    {
        BridaRa.EventManager.RemoveListener(GameUIEvent.MatchingEnd, MatchingEnd);
    }

    private void MatchingEnd()
    {
        autoPlan = false;
        slider.value = 1;

        if (matchingLabel)
        {
            matchingLabel.text = "匹配成功";
        }
        progressLabel.text = "100%";

        StartCoroutine(Countdown());
    }

    IEnumerator Countdown()
    {
        yield return new WaitForSeconds(0.1f);
        CloseView();
    }

    void Update()
    {
        if (autoPlan)
        {
            // Progress is clamped at 1, so without the event the bar waits at 100%. At speed 0.2
            // that takes five seconds, and 0.999 still reads 99%.
            _currentProgress += autoSpeed * Time.deltaTime;
            if (_currentProgress >= 1)
            {
                _currentProgress = 1;
            }
            slider.value = _currentProgress;
            progressLabel.text = Mathf.Floor(_currentProgress * 100).ToString() + "%";
        }
    }
}
