/*
 * Drives the home screen's five-step level track, its box icons, and the reward for passing a
 * level. RefreshUi runs on enable; it highlights the level's step within its group of five and
 * sets the progress bar. When LevelPassDataClass.isPass is set, it draws the previous level, and
 * RefreshPassData then either grants a box, whose dialog callback runs PlanTimer, or runs
 * PlanTimer at once to step forward. The pass flag is cleared on disable and destroy, so the step
 * plays once per pass.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BridaRa;
using BridaRa.Dialog;

public class HomeLevelManage : MonoBehaviour
{
    public TextMeshProUGUI levelText; //当前关卡难度
    public List<Image> levelImages;

    public Sprite commonLevelSprite;
    public Sprite currentLevelSprite;
    public Sprite bossLevelSprite;
    
    //三关宝箱
    public GameObject level3Box;
    public GameObject level5Box;
    
    //宝箱
    public GameObject level3BoxParent;
    public GameObject level5BoxParent;

    public Image level5BoxIcon;

    
    public GameObject getChestView;
    
    
    /// <summary>
    /// Filled in Awake from levelImages, so its indices match levelImages only when the inspector
    /// list starts empty.
    /// </summary>
    public List<Animation> itemAnimList;

    private string _animName = "HomeLevelItem";
    
    
    
    [Tooltip("进度条")]
    public Scrollbar pro;
    
    private float _lastPro = 0.0f;
    /// <summary>
    /// Index of the highlighted step, shared by RefreshUi and PlanTimer.
    /// </summary>
    private int _showItemCount = 0;

    public AnimProgress animProgress;

    private ChestType _chestType;

    /// <summary>
    /// Bar value for the highlighted step, from 0 to 1 in quarters.
    /// </summary>
    private float _pro;

    private void Awake()
    {
        for (int i = 0; i < levelImages.Count; i++)
        {
            Animation temp = levelImages[i].gameObject.GetComponent<Animation>();
            itemAnimList.Add(temp);
        }
    }

    private void OnEnable()
    {
        RefreshUi();
    }

    private void OnDisable()
    {
        LevelPassDataClass.isPass = false;
    }
    
    private void OnDestroy()
    {
        LevelPassDataClass.isPass = false;
    }

    private void RefreshUi()
    {
        //首先将所有置为普通，然后将当前设置为当下关卡

        for (int i = 0; i < levelImages.Count; i++)
        {
            levelImages[i].sprite = commonLevelSprite;
        }
        
        int level = GamePlayerData.GetLevel();  //当下关卡难度

        levelText.text = "第" + level + "关";

        // Drawing the previous level lets PlanTimer animate the move to the current one.
        if (LevelPassDataClass.isPass)  //通关后更改为上一个关卡
        {
            level--;
        }
        // Level 7 gives remainder 2, which means step 1 and a bar of 0.25. Level 10 gives 0, which
        // means the last step and a full bar.
        int levelYu = level % 5; //是否是三关或者5关
        if (levelYu == 0)    //5的倍数boss关   展示第五个关卡
        {
            _showItemCount = levelImages.Count - 1;
            _pro = 1f;
        }
        else
        {
            _showItemCount = levelYu - 1;   //除以5得到的余数值   当前关卡的展示数值
            _pro = (levelYu - 1) / 4f;
        }
        levelImages[_showItemCount].sprite = currentLevelSprite;
        itemAnimList[_showItemCount].Play(_animName);

        
        animProgress.SetProgress(_pro);

        // The big box shows on the fourth and fifth steps of each group, and the small box on the
        // others.
        bool boxIsShow = levelYu == 0 || levelYu == 4;
        
        level3Box.SetActive(!boxIsShow);
        level5Box.SetActive(boxIsShow);
        
        
        // Remainders 1 to 5 show the HIGHER box icon and the others show ULTIMATE. Level 3 gives
        // HIGHER; levels 8 and 10 give ULTIMATE.
        int levelItem = level % 10;    //10的余数计算
        
        ChestType chestType = ChestType.ULTIMATE;
        
        if (levelItem <= 5 && levelItem >= 1)
        {
            chestType = ChestType.HIGHER;
        }
        
        ChestAwardsConfig chestAwardsConfig = HomeViewChestList. GetChestItemConfig(chestType);
        
        level5BoxIcon.sprite = chestAwardsConfig.boxSprite;

        if (LevelPassDataClass.isPass)
        {
            RefreshPassData();
        }
    }

    //更新通关后的数据
    private void RefreshPassData()
    {
        // The level is read again, so this method uses the current level, not the one RefreshUi
        // decremented.
        int level = GamePlayerData.GetLevel();  //当下关卡难度

        HomeLevelBoxData homeLevelData = HomeLevelBoxData.GetHomeLevelBoxData();

        // The rules are checked in order, and 10n+1 is tested before 5n+1 because it also matches
        // that. Starting from the default 3: level 4 grants NORMAL and sets 5, level 6 grants
        // HIGHER and sets 8, level 9 grants NORMAL and sets 10, and level 11 grants ULTIMATE and
        // sets 13.
        if (level > homeLevelData.getBoxLevel)
        {
            bool isLevelHasBox = false;
            _chestType = ChestType.NORMAL;
            
            if (level % 5 == 4)
            {
                homeLevelData.getBoxLevel = level + 1;
                // The box parent that is about to open is doubled in size.
                level3BoxParent.transform.localScale = new Vector3(2,2,2);
                isLevelHasBox = true;
            }
            else if (level % 10 == 1)
            {
                homeLevelData.getBoxLevel = level + 2;
                _chestType = ChestType.ULTIMATE;
                level5BoxParent.transform.localScale = new Vector3(2,2,2);
                isLevelHasBox = true;
            }
            else if (level % 5 == 1)
            {
                homeLevelData.getBoxLevel = level + 2;
                _chestType = ChestType.HIGHER;
                level5BoxParent.transform.localScale = new Vector3(2,2,2);
                isLevelHasBox = true;
            }

            if (isLevelHasBox)
            {
                //播放宝箱动画
                StartCoroutine(BoxTimer(_chestType));
                
                // The data is saved only when a box is granted, so the threshold moves only then.
                HomeLevelBoxData.SetHomeLevelBoxData(homeLevelData);
            }
        }
        else
        {
            //播放上一个级别进度条动画
            StartCoroutine(PlanTimer());
        }
    }
    
    //通关计时器
    private IEnumerator PlanTimer()
    {
        // The bar advances a quarter per pass and wraps past 1 to 0, so from the boss step at 1 it
        // goes to 0.
        float nextPro = _pro + 0.25f;

        if (nextPro > 1)
        {
            nextPro = 0;
        }

        animProgress.SetAnimationTo(nextPro);
        levelImages[_showItemCount].sprite = commonLevelSprite;
        itemAnimList[_showItemCount].Stop();
        _showItemCount++;

        // The highlight also wraps to the first step after the last.
        if (_showItemCount >= itemAnimList.Count)
        {
            _showItemCount = 0;
        }

        // During this 0.2 s pause no step is highlighted before the next one lights up.
        yield return new WaitForSeconds(0.2f);

        levelImages[_showItemCount].sprite = currentLevelSprite;
        itemAnimList[_showItemCount].Play(_animName);

    }
    
    //1秒后打开宝箱
    private IEnumerator BoxTimer(ChestType box)
    {
        yield return new WaitForSeconds(1);
        OpenGetChestView(box);
        
        // _chestType holds the same value as box here. After a NORMAL box the big box is shown;
        // after the others, the small one.
        if (_chestType==ChestType.NORMAL)
        {
            level3Box.SetActive(false);
            level5Box.SetActive(true);
        }
        else
        {
            level3Box.SetActive(true);
            level5Box.SetActive(false);
        }
    }

    //打开获取宝箱界面
    public void OpenGetChestView(ChestType chestType)
    {
        ChestAwardsConfig chestAwardsConfig = HomeViewChestList.GetChestItemConfig(chestType);
        
        DialogManager.OpenDialogWithData<ChestAwardsConfig>(
            getChestView, chestAwardsConfig, delegate(DialogBase dialogBase)
            {
                //打开进度条动画
                StartCoroutine(PlanTimer());
                
            }, new DialogManager.Option() { showPopupAnim = true, hideBlackMask = false});
    }

    //普通宝箱点击
    public void BoxClick()
    {
        int level = GamePlayerData.GetLevel();  //当下关卡难度

        // Level 7 shows 8, and level 4 shows 3.
        int claimLevel = 5 * Mathf.FloorToInt(level / 5f) + 3;

        Toast.Show("通过第" + claimLevel + "关领取");
    }
    
    //高级宝箱点击
    public void BoxHighClick()
    {
        int level = GamePlayerData.GetLevel();  //当下关卡难度
        int yu = level % 5;
        // Rounds up to the next multiple of 5 unless the level is already on one: level 7 gives
        // 10, and level 10 stays 10.
        int claimLevel = 5 * Mathf.FloorToInt(level / 5f) + 5;
        
        if (yu == 0)
        {
            claimLevel = level;
        }

        Toast.Show("通过第" + claimLevel + "关领取");
    }
}
