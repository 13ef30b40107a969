/*
 * Shows the result screen after a tank is unlocked or upgraded: a spinning model, the new level,
 * and either the plain stats or last-level stats with the gain, plus a button that makes the tank
 * the main one. OnShow fills the screen and plays the panel animation forward. OnClose plays it
 * backward and runs the caller's action only once the clip has stopped, which is how the parent
 * view restores its own showroom. SelfInit lazily caches the Animation and its clip state used in
 * both directions.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BridaRa;
using Random = UnityEngine.Random;

public class TankUpgradeView : MonoBehaviour
{
    public GameObject tankShowRoot;
    public TextMeshProUGUI level, rankText; // 当前等级
    [HideInInspector]public float speed = 30;
    private Animation _contentAnimation;//主动画
    private AnimationState _state;
    private bool _isInit = false;

    //基础参数
    public TextMeshProUGUI attackLabel, bloodLabel, speedLabel;
    //基础参数添加
    public TextMeshProUGUI addAttackLabel, addBloodLabel, addSpeedLabel;
    //解锁和升级的判断
    public GameObject unlockGameObject, upgradeUnlockGameObject;
    
    //展示框
    public GameObject selectGameObject;
    public TankExplainView tankExplainView;
    public TextMeshProUGUI descriptionLabel;
    public Image passivityImage;

    private string _tankName;
    void SelfInit()
    {
        // Runs once; both animation directions rely on the cached state.
        if(_isInit) return;
        _contentAnimation = GetComponent<Animation>();
        
        if (_contentAnimation)
        {
            // Only the default clip's state is kept; PlayDefaultAnim drives that one clip.
            _state = _contentAnimation[_contentAnimation.clip.name];
        }

        _isInit = true;
    }
    public void OnShow(string tankName)
    {
        _tankName = tankName;
        MakePreview(tankName);
        TankConfigItem data = TankConfig.GetTankConfig(tankName);
        TankLocalityData tankLocalityData = TankLocalityData.GetLocalityData(data.tankKey);
        // Opening this screen marks the tank unlocked and writes that back to saved data.
        tankLocalityData.isUnlock = true;
        level.text = tankLocalityData.level.ToString();
        rankText.text = tankLocalityData.level + "级";
        // Above level 1 the screen shows the gain over the previous level; at level 1 it shows the
        // plain stats of a just-unlocked tank.
        bool isAdd = tankLocalityData.level > 1;
        RefreshTankBaseData(tankName, isAdd);
        PlayDefaultAnim(false,() =>
        {
            
        });

        // Level 1 means the tank was just unlocked, so the unlock banner and the select button
        // show instead of the upgrade banner.
        bool isUnlock = tankLocalityData.level == 1;
        unlockGameObject.SetActive(isUnlock);
        upgradeUnlockGameObject.SetActive(!isUnlock);
        selectGameObject.SetActive(isUnlock);
        TankLocalityData.SetLocalityData(data.tankKey, tankLocalityData);
    }

    private void RefreshTankBaseData(string tankName, bool isAdd)
    {
        var attackData = TankManage.GetTankAttack(tankName);
        var bloodData = TankManage.GetTankBlood(tankName);
        var speedData = TankManage.GetTankMoveSpeed(tankName);
        if(isAdd)
        {
            int lastAttackData = TankManage.GetTankLastLevelAttack(tankName);
            int lastBloodData = TankManage.GetTankLastLevelBlood(tankName);
            float lastSpeedData = TankManage.GetTankLastLevelMoveSpeed(tankName);

            int addAttackData = attackData - lastAttackData;
            int addBloodData = bloodData - lastBloodData;
            float addSpeedData = speedData - lastSpeedData;

            // The base labels show last-level values so that base plus gain equals the current
            // stats.
            attackLabel.text = lastAttackData.ToString();
            bloodLabel.text = lastBloodData.ToString();
            speedLabel.text = lastSpeedData.ToString();
            
            addAttackLabel.gameObject.SetActive(true);
            addBloodLabel.gameObject.SetActive(true);
            addSpeedLabel.gameObject.SetActive(true);
            addAttackLabel.text = "+" + addAttackData;
            addBloodLabel.text = "+" + addBloodData;
            // Rounds the speed gain to two decimals: 0.456 becomes RoundToInt(45.6)/100 = 0.46.
            float speedGain = Mathf.RoundToInt(addSpeedData * 100.0f) / 100.0f;
            addSpeedLabel.text = "+" + speedGain;
        }
        else
        {
            attackLabel.text = attackData.ToString();
            bloodLabel.text = bloodData.ToString();
            speedLabel.text = speedData.ToString();
            addAttackLabel.gameObject.SetActive(false);
            addBloodLabel.gameObject.SetActive(false);
            addSpeedLabel.gameObject.SetActive(false);
        }

        // Passive text and icon are filled only when an image is assigned.
        if (passivityImage)
        {
            TankSkillDescribeConfig.SetPassivityTextAndImage(descriptionLabel, passivityImage, tankName);
            passivityImage.SetNativeSize();
        }
    }
    
    private void ShowFlyLabel(GameObject prefab ,Vector3 targetPos)
    {
        Sequence sequence = DOTween.Sequence();
        // Moves the object to targetPos over 0.3 seconds and then destroys it, so the caller hands
        // the object over.
        sequence.Insert(0, prefab.transform.DOMove(targetPos, 0.3f).SetEase(Ease.InOutSine)
            .OnComplete(() =>
            {
                Destroy(prefab);
            }));
    }
    

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void OnClose(UnityAction action)
    {
        // action runs only after the reverse animation ends.
        PlayDefaultAnim(true, action);
    }
    
    private void PlayDefaultAnim(bool isReversePlay,UnityAction action)
    {
        SelfInit();//倒放之前初始化
        // Stopping first resets any clip still running, so a close during the opening animation
        // restarts from the clip's end.
        _contentAnimation.Stop();
        if (isReversePlay)
        {
            //倒放动画
            _state.time = _state.length;
            _state.speed = -1;
        }
        else
        {
            _state.time = 0;
            _state.speed = 1;
        }
        
        // Plays the default clip from the time set above; StartCoroutine needs an active
        // GameObject, which OpenTankUpgradeView sets before OnShow.
        _contentAnimation.Play(PlayMode.StopAll);
        StartCoroutine(YieldAniFinish( action));
    }

    IEnumerator YieldAniFinish(UnityAction action)
    {
        // Polls once per frame until the clip stops, then invokes action once.
        while (_contentAnimation.isPlaying)
        {
            yield return null;
        }

        action();
    }
    
    
    private void MakePreview(string tankName)
    {
        // Clears the old model before spawning so only one is shown.
        CommonFunction.RemoveAllChildNode(tankShowRoot.transform);
        TankManage.SpawnSkinPreview(tankShowRoot, tankName, 1.0f);
    }

    public void SelectClick()
    {
        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();
        if (_tankName != "")
        {
            // The previous main tank moves into the first empty assistant slot, left before right;
            // if both slots are filled it goes into no slot.
            string oldMainTankName = tankUnlockData.mainOfficerTankName;
            if (tankUnlockData.leftAssistantOfficerTankName == "")
            {
                tankUnlockData.leftAssistantOfficerTankName = oldMainTankName;
            }
            else if (tankUnlockData.rightAssistantOfficerTankName == "")
            {
                tankUnlockData.rightAssistantOfficerTankName = oldMainTankName;
            }
            tankUnlockData.mainOfficerTankName = _tankName;
            TankUnlockData.SetTankUnlockData(tankUnlockData);

            // Closing through the parent view plays the reverse animation and restores its
            // showroom; without one the object is only hidden.
            if (tankExplainView)
            {
                tankExplainView.CloseTankUpgradeView();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
    
    private void Update()
    {
        // Spins the model continuously at speed degrees per second around the down axis.
        tankShowRoot.transform.Rotate(Vector3.down * (speed * Time.deltaTime), Space.Self);
    }
}
