/*
 * Shows the player's stamina and regenerates it by one point every StaminaMange.recoverTime
 * seconds while it is below the VIP-dependent cap, with a minute:second countdown to the next
 * point. On wake it credits points earned while the game was closed, using the saved exit time and
 * the countdown saved at exit. While enabled it refreshes on stamina-change events and ticks the
 * countdown once a second. On disable or quit it saves the exit time and the remaining countdown
 * so the next start can resume from them.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using BridaRa;
using BridaRa.Dialog;

public class StaminaLabel : MonoBehaviour
{
    public GameObject staminaGetView;
    public TextMeshProUGUI label;
    public GameObject flyTarget;
    int _countDownTime = StaminaMange.recoverTime;
    public TextMeshProUGUI timeText;
    int _vipLevel = 0;
    bool _isRecoverStamina = false;    // 是否正在恢复体力

    bool _exitRecoverStamina = false;
    private void Awake()
    {
        // A first run has no saved exit time, so the current time is stored and no offline time is
        // credited.
        if (GamePlayerData.GetExitTime() == 0)
        {
            GamePlayerData.SetExitTime(TimeManager.NowTime());
        }
        OfflineAddStamina();
        Debug.Log("调用啦Awake**********");
    }

    private void OnEnable()
    {
        Refresh();
        EventManager.AddListener<Vector3, GameObject>(GameUIEvent.StaminaFlyEffect, ShowFlyEffect);
        EventManager.AddListener(GameUIEvent.StaminaChange, Refresh);
        StartCoroutine(Timer());
    }
    private void OnDisable()
    {
        GamePlayerData.SetExitTime(TimeManager.NowTime());
        EventManager.RemoveListener<Vector3, GameObject>(GameUIEvent.StaminaFlyEffect, ShowFlyEffect);
        EventManager.RemoveListener(GameUIEvent.StaminaChange, Refresh);

        SaveResidueStaminaRecoverTime();
    }

    /// <summary>
    /// 离线补偿
    /// </summary>
    private void OfflineAddStamina()
    {
        // The flag makes the offline credit happen only once per component instance.
        if (_exitRecoverStamina == false)
        {
            _exitRecoverStamina = true;
            _vipLevel = GamePlayerData.GetVipLevel();
            // The cap grows by vipUpgrade for each VIP level above 1, so VIP 3 gives (3 − 1) × 10
            // + 30 = 50.
            int maxStamina = (_vipLevel - 1) * StaminaMange.vipUpgrade + StaminaMange.baseStamina;
            int currentStamina = GamePlayerData.GetStamina();
            _isRecoverStamina = currentStamina < maxStamina;
            if (_isRecoverStamina)
            {
                int exitTime = GamePlayerData.GetExitTime();
                int nowTime = TimeManager.NowTime();

                // Counts whole recovery periods spent offline: 700 seconds away at 300 per point
                // gives 2 points, capped at the amount missing.
                int addCount = (int)Mathf.Floor((nowTime - exitTime) / (StaminaMange.recoverTime * 1f));
                GamePlayerData.AddStamina(Mathf.Min(maxStamina - currentStamina, addCount));

                // The leftover seconds, 700 − 600 = 100 in that example, are taken off the
                // countdown saved at exit.
                _countDownTime = (nowTime - exitTime) - addCount * StaminaMange.recoverTime;

                // If 150 seconds were saved, 50 remain; if 80 were saved, the result is −20 and is
                // handled below.
                int residueTime = GamePlayerData.GetResidueStaminaRecoverTime() - _countDownTime;
                // Negative means the saved countdown ended offline, so one more point is due and
                // the next one comes a full period after it, less the overshoot.
                if (residueTime < 0)
                {
                    residueTime *= -1;
                    if (GamePlayerData.GetStamina() < maxStamina)
                    {
                        GamePlayerData.AddStamina(1);
                    }
                    _countDownTime = StaminaMange.recoverTime - residueTime;
                }
                else if (residueTime == 0)
                {
                    if (GamePlayerData.GetStamina() < maxStamina)
                    {
                        GamePlayerData.AddStamina(1);
                    }
                    // An exact finish also earns the point, and a fresh full period starts.
                    _countDownTime = StaminaMange.recoverTime;
                }
                else
                {
                    _countDownTime = residueTime;
                }
            }
        }
    }

    public void ShowFlyEffect(Vector3 startPos, GameObject instanceGameObject)
    {
        EffectManager.ShowAwardEffectRound(startPos, flyTarget.transform.position, instanceGameObject, -1, 10);
    }

    public void Refresh()
    {
        _vipLevel = GamePlayerData.GetVipLevel();
        int maxStamina = (_vipLevel - 1) * StaminaMange.vipUpgrade + StaminaMange.baseStamina;
        int currentStamina = GamePlayerData.GetStamina();
        _isRecoverStamina = currentStamina < maxStamina;
        // The countdown text is visible only while stamina is below the cap.
        timeText.gameObject.SetActive(_isRecoverStamina);
        label.text = currentStamina.ToString();
    }

    void SaveResidueStaminaRecoverTime()
    {
        // When not recovering, 0 is saved, so a later offline check treats the old countdown as
        // already finished.
        if (_isRecoverStamina)
        {
            //预存体力恢复倒计时
            GamePlayerData.SetResidueStaminaRecoverTime(_countDownTime);

        }
        else
        {
            GamePlayerData.SetResidueStaminaRecoverTime(0);
        }
    }

    public void OpenStaminaGetView()
    {
        DialogManager.OpenDialog(staminaGetView, new DialogManager.Option { showPopupAnim = true, hideBlackMask = false });
    }

    public void OnApplicationQuit()
    {
        Debug.Log("退出游戏啦");
        GamePlayerData.SetExitTime(TimeManager.NowTime());

        SaveResidueStaminaRecoverTime();
    }

    IEnumerator Timer()
    {
        // The flag is checked only before each tick, and Refresh updates it on stamina changes, so
        // reaching the cap ends the timer. It starts again only on the next OnEnable.
        while (_isRecoverStamina)
        {
            RefreshTime();
            yield return new WaitForSeconds(1f);
        }
    }

    void RefreshTime()
    {
        _countDownTime--;

        // Reaching zero earns a point and restarts the period at recoverTime.
        if (_countDownTime <= 0)
        {
            GamePlayerData.AddStamina(1);
            _countDownTime = StaminaMange.recoverTime;
        }

        // Splits the remaining seconds for display, so 125 becomes 2 minutes and 5 seconds, shown
        // as 2:05.
        int minute = Mathf.FloorToInt(_countDownTime / 60f);

        int second = _countDownTime - minute * 60;

        string secondStr = second.ToString();
        if (second < 10)
        {
            secondStr = "0" + secondStr;
        }

        timeText.text = minute.ToString() + ":" + secondStr;
    }

}
