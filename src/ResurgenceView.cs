/*
 * Offers a revive for five seconds. A coroutine counts the label down once per second and, on
 * reaching zero, runs the caller's fail callback and closes. Watching the video instead runs the
 * success callback. Both callbacks come from the ResurgenceData passed in as dialog data.
 */
using System.Collections;
using UnityEngine;
using BridaRa.Dialog;
using TMPro;
using static ResurgenceData;

/// <summary>
/// Carries the two callbacks the view invokes: one for a revive and one for the countdown running
/// out.
/// </summary>
public class ResurgenceData
{
    public SuccessCallback successCallback;

    public FailCallback failCallback;

    public delegate void SuccessCallback();

    public delegate void FailCallback();
}

public class ResurgenceView : DialogBase
{
    private int _time = 5;

    private bool _startCountDown = true;

    public TextMeshProUGUI countDownLabel;

    private ResurgenceData _resurgenceData;

    private void Start()
    {
        countDownLabel.text = _time.ToString();
        StartCoroutine(Timer());

        _resurgenceData = GetData<ResurgenceData>();
    }

    IEnumerator Timer()
    {
        while (_startCountDown)
        {
            yield return new WaitForSeconds(1);
            // Starting from 5, the label shows 4, 3, 2, 1 and then 0, so the failure comes five
            // seconds after Start.
            _time--;
            countDownLabel.text = _time.ToString();
            // At 0 the fail callback runs and the view closes. Whichever comes first, the revive or
            // the end of the countdown, clears _startCountDown, so the other one does nothing.
            if (_time == 0 && _startCountDown)
            {
                _startCountDown = false;
                _resurgenceData.failCallback();
                CloseView();
            }
        }
    }

    public void onResurgenceClick()
    {
        VideoManger.OpenVideo(() => {
            if (!_startCountDown)
            {
                return;
            }
            _startCountDown = false;
            _resurgenceData.successCallback();
            CloseView();
        });
    }
}
