/*
 * Shows a matching screen whose slider fills slowly on its own while it waits for the MatchingEnd
 * event, then jumps to full and closes. Update moves the progress forward only while autoPlan is
 * true. MatchingEnd clears autoPlan so its 100% is not overwritten by Update, then a coroutine
 * calls CloseView after 0.1 seconds.
 */
using UnityEngine;
using DG.Tweening;
using BridaRa.Dialog;
using System.Collections;
using TMPro;
using UnityEngine.UI;

public class BossMatchingView : DialogBase
{
    public TextMeshProUGUI matchingLabel;
    public Slider slider;
    public TextMeshProUGUI progressLabel;
    private float _currentProgress;
    public Image bossIcon;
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
            // At the default 0.2 per second, progress reaches 1 after five seconds and stays at
            // 100% until the event arrives. Flooring makes 0.456 show as 45%.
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
