/*
 * Shows one tank's detail dialog: level, shard progress toward the next upgrade, combat power,
 * skill icons with level locks, base stats and a rotating 3D preview. It also lets the player step
 * through the full tank list, unlock or upgrade the tank and read skill descriptions. Start reads
 * the tank name passed to the dialog and the name list, then RefreshPreview rebuilds every label
 * from config and saved per-tank data; the arrow handlers, the chip-change event and UnlockClick
 * all lead back into that method. RefreshPreview caches the saved data, the upgrade cost and the
 * skill texts that UnlockClick and the skill click handlers read later, so it must run before
 * them. Update turns the preview while the mouse drags inside a touch area, and otherwise spins it
 * once AfterPopup has run.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using TMPro;
using UICommon;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using BridaRa;
using BridaRa.Dialog;

public class TankExplainView : DialogBase
{
    public List<TankExplainViewItem> tankExplainViewItemList = new List<TankExplainViewItem>();
    /// <summary>
    /// Name of the tank on show; every refresh, unlock and upgrade acts on this name.
    /// </summary>
    [HideInInspector]public string previewTankName;
    /// <summary>
    /// Order used by the left and right arrows; stepping wraps at both ends.
    /// </summary>
    [HideInInspector] public List<string> allPreviewTankName;
    [Tooltip("进度条")]public Scrollbar pro;                                                //进度
    [Tooltip("进度文字")]public TextMeshProUGUI proLabel;                                     //进度提示文字
    [Tooltip("预览名字")]public TextMeshProUGUI previewNameLabel;
    [Tooltip("预览等级")]public TextMeshProUGUI previewLevelLabel;
    [Tooltip("升级还是解锁文字")]public TextMeshProUGUI upgradeLabel;
    [Tooltip("升级还是解锁文字")] public TextMeshProUGUI combatText;
    public List<TankExplainChipItem> tankExplainChipItemList = new List<TankExplainChipItem>();

    public GameObject tankShowRoot;
    public TankUpgradeView tankUpgradeView;
    /// <summary>
    /// Saved data from the last RefreshPreview; UnlockClick reads its shard count and unlock flag
    /// to decide what to do.
    /// </summary>
    private TankLocalityData _tankLocalityData;

    #region 技能相关
    //技能图标
    public Image generalAttackImage1,generalAttackImage2,generalAttackImage3,ultAttackImage;
    //锁
    public GameObject generalAttackImage2Mask,generalAttackImage3Mask;

    //基础参数
    public TextMeshProUGUI attackLabel, bloodLabel, speedLabel;

    /// <summary>
    /// Auto-spin rate in degrees per second; at 60 frames per second the model turns 0.5 degrees a
    /// frame.
    /// </summary>
    [HideInInspector]public float speed = 30;

    /// <summary>
    /// Degrees of yaw per pixel of horizontal drag.
    /// </summary>
    private float rotateStandard = 1.0f; //设置拖动转换倍速，


    /// <summary>
    /// Stays false until AfterPopup, so the preview does not auto-spin before the dialog has popped
    /// up.
    /// </summary>
    private bool _startSpin;

    /// <summary>
    /// True from a press inside the touch area until release; while it is set, drag rotation
    /// replaces auto-spin.
    /// </summary>
    private bool _openTouchMain = false;
    public Transform tankMainTouchArea;      // 主区域坦克操作响应区域
    private RectTransform _mainRectTransform;
    private Vector3 _touchBeginPos;  // 主区域触摸的起始点位置
    /// <summary>
    /// Direction of the last drag step; a change of direction moves the drag pivot in Update.
    /// </summary>
    private bool isLeft = false;
    private float moveChangeDotX; // 主区域当前在左/右侧时的触点
    private float initialAngle;      // 主区域发生移动后，坦克子弹原始角度
    private Transform slideTankTransform; // 坦克主区域移动对象
    private Vector3 originalTankPos; // 坦克主区域移动对象原始位置
    #endregion
    
    /// <summary>
    /// Shard cost of the next level, cached by RefreshPreview from the current level; UnlockClick
    /// spends exactly this amount.
    /// </summary>
    private int _upgradeExpend;

    public GameObject skillDescribeRoot;
    public Animation skillDescribeRootAnim;
    public TextMeshProUGUI skillDescribeLabel;
    public TankIntroduceData previewTankIntroduceData;

    /// <summary>
    /// Skill description texts of the tank on show, read by the skill click handlers.
    /// </summary>
    private TankSkillDescribe _tankSkillDescribe;
    private void Start()
    {
        // Cached here because ShowSkillDescribe and the drag check in Update use these components
        // on every call.
        skillDescribeRootAnim = skillDescribeRoot.GetComponent<Animation>();
        _mainRectTransform = tankMainTouchArea.GetComponent<RectTransform>();
        // The dialog is opened with a tank name as its data; that tank is shown first.
        previewTankName = base.GetData<string>();
        allPreviewTankName = TankConfig.GetAllTankName();
        RefreshPreview();
    }
    private void OnEnable()
    {
        // Any chip change re-runs the full refresh so slot contents and derived stats stay
        // current; OnDisable removes the listener so a hidden view gets no events.
        EventManager.AddListener<string>(GameUIEvent.ChangeChip, RefreshChip);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener<string>(GameUIEvent.ChangeChip, RefreshChip);
    }

    public void RefreshChip(string chipName)
    {
        // The chip name is ignored; the whole preview is rebuilt.
        RefreshPreview();
    }

    private void MakePreview(string tankName)
    {
        // Old children are removed first so switching tanks replaces the model instead of stacking
        // a second one.
        CommonFunction.RemoveAllChildNode(tankShowRoot.transform);
        TankManage.SpawnSkinPreview(tankShowRoot, tankName, 1.0f);
        
    }

    //刷新预览信息
    private void RefreshPreview()
    {
        //坦克基本信息
        TankConfigItem data = TankConfig.GetTankConfig(previewTankName);
        previewNameLabel.text = data.shopName;
        // Saved progress is looked up by the config's tank key, not by the display name.
        TankLocalityData tankLocalityData = TankLocalityData.GetLocalityData(data.tankKey);
        _tankLocalityData = tankLocalityData;
        // The cost depends on the current level and is cached for UnlockClick.
        _upgradeExpend = TankManage.GetUpgradeDemand(tankLocalityData.level);
        previewLevelLabel.text = "LV." + tankLocalityData.level;
        int debrisAmount = tankLocalityData.debrisAmount;
        // The float cast keeps the ratio fractional: 30 shards against a cost of 50 gives a bar
        // size of 0.6 and a label of 30/50; Unity clamps Scrollbar.size to 0..1, so surplus shards
        // show a full bar.
        pro.size = ((float)debrisAmount / _upgradeExpend);  
        proLabel.text = debrisAmount +"/" + _upgradeExpend;
      
        //按钮信息
        if (tankLocalityData.isUnlock)
        {
            upgradeLabel.text = "升级";
        }
        else
        {
            upgradeLabel.text = "解锁";
        }
        combatText.text = TankManage.GetTankCombatCapability(previewTankName).ToString();
        
        //技能信息
        for (int i = 0; i < tankExplainViewItemList.Count; i++)
        {
            // Each skill row gets its index, which sets the level it unlocks at.
            tankExplainViewItemList[i].RefreshData(previewTankName,i, tankLocalityData.level);
        }

        //修改槽对应芯片
        for (int i = 0; i < tankExplainChipItemList.Count; i++)
        {
            // Each chip slot gets its index.
            tankExplainChipItemList[i].SetData(i);
        }
        
        //生成预览
        MakePreview(previewTankName);
            
            
        generalAttackImage1.sprite = data.generalAttackIcon1;
        generalAttackImage2.sprite = data.generalAttackIcon2;
        generalAttackImage3.sprite = data.generalAttackIcon3;
        // Only a tank with an ultimate icon replaces the sprite; otherwise the image keeps the
        // sprite it already had.
        if (data.ultAttackIcon)
        {
            ultAttackImage.sprite = data.ultAttackIcon;
        }
        
        // Native size is reapplied because icons of different tanks can differ in pixel size.
        generalAttackImage1.SetNativeSize();
        generalAttackImage2.SetNativeSize();
        generalAttackImage3.SetNativeSize();
        ultAttackImage.SetNativeSize();
            
        int currentLevel = tankLocalityData.level;
        bool showSkill3Mask = true;
        bool showSkill2Mask = true;

        // The third skill unlocks at level 5 and the second at level 10: level 7 hides the third
        // mask and keeps the second shown, while level 10 or more hides both.
        if (currentLevel >= 10)
        {
            showSkill3Mask = false;
            showSkill2Mask = false;
        }
        else
        {
            if (tankLocalityData.level >= 5)
            {
                showSkill3Mask = false;
            }
        }

        generalAttackImage3Mask.SetActive(showSkill3Mask);
        generalAttackImage2Mask.SetActive(showSkill2Mask);
            
        //基础属性
        RefreshTankBaseData(previewTankName);

        string shopName = TankConfig.GetTankConfig(previewTankName).shopName;
        previewTankIntroduceData.SetData(TankManage.GetTankLevel(previewTankName).ToString(), shopName);
        // Cached for the skill click handlers; switching tanks replaces it.
        _tankSkillDescribe = TankSkillDescribeConfig.GetTankSkillDescribe(previewTankName);
    }

    private void RefreshTankBaseData(string tankName)
    {
        attackLabel.text = TankManage.GetTankAttack(tankName).ToString();
        bloodLabel.text = TankManage.GetTankBlood(tankName).ToString();
        speedLabel.text = TankManage.GetTankMoveSpeed(tankName).ToString();
    }

    //预览坦克左边按钮（切换坦克）
    public void OnLeftPreviewClick()
    {
        int currentTankIndex = allPreviewTankName.IndexOf(previewTankName);
        currentTankIndex -= 1;
        // Stepping back from the first tank wraps to the last; a name missing from the list gives
        // IndexOf -1, -2 after the step, which also wraps to the last tank.
        if (currentTankIndex < 0)
        {
            currentTankIndex = allPreviewTankName.Count - 1;
        }

        previewTankName = allPreviewTankName[currentTankIndex];
        RefreshPreview();
    }
    
    //预览坦克右边按钮（切换坦克）
    public void OnRightPreviewClick()
    {
        int currentTankIndex = allPreviewTankName.IndexOf(previewTankName);
        currentTankIndex += 1;
        // Stepping past the last tank wraps to the first; a missing name gives -1, then 0, the
        // first tank.
        if (currentTankIndex >= allPreviewTankName.Count)
        {
            currentTankIndex = 0;
        }
        previewTankName = allPreviewTankName[currentTankIndex];
        RefreshPreview();
    }
    
    
    //升级按钮
    public void UnlockClick()
    {
        // Checks values cached by the last refresh, so RefreshPreview must have run for the
        // current tank.
        if (_tankLocalityData.debrisAmount >= _upgradeExpend)
        {
            string tankKey = TankConfig.GetTankConfig(previewTankName).tankKey;
            // The stored record is loaded again so the write below starts from saved data.
            TankLocalityData tankLocalityData = TankLocalityData.GetLocalityData(tankKey);
            // Example: 60 shards at a cost of 50 leaves 10, then either raises the level by one
            // or, for a locked tank, unlocks it without changing its level.
            tankLocalityData.debrisAmount -= _upgradeExpend;
            if (_tankLocalityData.isUnlock)
            {
                tankLocalityData.level += 1;
            }
            else
            {
                tankLocalityData.isUnlock = true;
                TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();
                // Unlocking also records the tank in the global unlock list and saves that list.
                TankUnlockData.AddUnlockTank(tankUnlockData.tankUnlockList, previewTankName);
                TankUnlockData.SetTankUnlockData(tankUnlockData);
            }
            // Saved before refreshing, because RefreshPreview reloads from storage.
            TankLocalityData.SetLocalityData(tankKey, tankLocalityData);
            
            //刷新数据
            RefreshPreview();
            //打开升级界面
            OpenTankUpgradeView();
        }
        else
        {
            // Nothing is spent or saved when shards are short.
            Toast.Show("碎片不足", 2.0f, 0.2f);
        }
    }

    public override void AfterPopup()
    {
        PopupManage.PopupShowModel(dialogManager.GetCanvas());
        // Auto-spin starts only from here.
        _startSpin = true;
        // Rebuilds the model from the name the dialog was opened with, not from the tank currently
        // chosen with the arrows.
        MakePreview(base.GetData<string>());
    }

    public void OpenTankUpgradeView()
    {
        // This view's showroom is hidden while the upgrade view shows its own model.
        tankShowRoot.SetActive(false);
        tankUpgradeView.gameObject.SetActive(true);
        tankUpgradeView.OnShow(previewTankName);
    }
    
    
    public void CloseTankUpgradeView()
    {
        // The showroom returns only after the upgrade view's reverse animation finishes.
        tankUpgradeView.OnClose(() =>
        {
            tankUpgradeView.gameObject.SetActive(false);
            tankShowRoot.SetActive(true);
        });
    }
    
    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _touchBeginPos = Input.mousePosition;
            // A press outside the touch area leaves dragging off, so clicks on buttons do not turn
            // the model.
            if (IsTouchAssignRect(_mainRectTransform))
            {
                _openTouchMain = true;
                // Yaw and full euler angles are captured at the press; drag angles are relative to
                // them, and x and z stay fixed.
                initialAngle = tankShowRoot.transform.localEulerAngles.y;
                slideTankTransform = tankShowRoot.transform;
                originalTankPos = slideTankTransform.localEulerAngles;

            }
        }
      
        if (_openTouchMain && slideTankTransform)
        {
            var currentTouchPos = Input.mousePosition;
            var touchPosX = Input.mousePosition.x;
            // The pivot is reset to the press point every frame, so with one steady direction the
            // angle is the press yaw plus the whole drag: pressing at x=100 with yaw 0 and
            // dragging to x=160 gives (100-160)*1 = -60 degrees.
            moveChangeDotX = _touchBeginPos.x;
            if (touchPosX > moveChangeDotX)
            {
                // On the first frame the drag turns right after a left phase, the pivot moves to
                // the current x and the base yaw to the current yaw, so that frame adds no extra
                // turn.
                if (isLeft)
                {
                    isLeft = false;
                    moveChangeDotX = currentTouchPos.x;
                    initialAngle = tankShowRoot.transform.localEulerAngles.y;
                }
                var toAngle =
                    initialAngle + (moveChangeDotX - currentTouchPos.x) * rotateStandard;
                slideTankTransform.localEulerAngles =
                    new Vector3(originalTankPos.x, toAngle, originalTankPos.z);
            }
            else if (touchPosX < moveChangeDotX)
            {
                // On the first frame of a left phase the pivot moves to the current x, so that
                // frame sets the yaw to the stored base angle.
                if (!isLeft)
                {
                    isLeft = true;
                    moveChangeDotX = currentTouchPos.x;
                }
                var toAngle =
                    initialAngle + (moveChangeDotX - currentTouchPos.x) * rotateStandard;
                slideTankTransform.localEulerAngles =
                    new Vector3(originalTankPos.x, toAngle, originalTankPos.z);
            }
        }


        if (Input.GetMouseButtonUp(0))
        {
            // Release ends dragging, which lets auto-spin resume.
            _openTouchMain = false;
        }

        if (_startSpin && !_openTouchMain)
        {
            // Rotating around Vector3.down turns the model toward negative yaw at speed degrees
            // per second.
            tankShowRoot.transform.Rotate(Vector3.down * (speed * Time.deltaTime), Space.Self);
        }
    }
    // 判断指定的触点是否落在指定RectTransform 的区域内
    bool IsTouchAssignRect(RectTransform rect)
    {
        var corner = new Vector3[4];
        // World corners come as bottom-left, top-left, top-right, bottom-right, so indexes 0 and 2
        // bound the rect; comparing them with the pixel mouse position assumes a screen-space
        // overlay canvas, where world and screen units match.
        rect.GetWorldCorners(corner);
        return Input.mousePosition.x >= corner[0].x && Input.mousePosition.x <= corner[2].x
                                                    && Input.mousePosition.y >=
                                                    corner[0].y && Input.mousePosition.y <= corner[2].y;
    }

    public void ShowSkillDescribe(Vector3 pos, string content)
    {
        // Stopping first makes a repeated click restart the clip from its start at the new
        // position.
        skillDescribeRootAnim.Stop("describeShow");
        skillDescribeRoot.SetActive(true);
        skillDescribeLabel.text = content;
        skillDescribeRoot.transform.position = pos;
        skillDescribeRootAnim.Play("describeShow");
    }
    
    public void UltSkillClick(Transform selfTransform)
    {
        // Each handler places the popup at the clicked icon and shows the matching text from the
        // cached description.
        ShowSkillDescribe(selfTransform.position,_tankSkillDescribe.ult);
    }
    
    public void CommonSkillClick1(Transform selfTransform)
    {
        ShowSkillDescribe(selfTransform.position,_tankSkillDescribe.commonAttack1);
    }
    
    public void CommonSkillClick2(Transform selfTransform)
    {
        ShowSkillDescribe(selfTransform.position,_tankSkillDescribe.commonAttack2);
    }
    public void CommonSkillClick3(Transform selfTransform)
    {
        // The third common skill popup is shifted 50 units left of its icon.
        ShowSkillDescribe(selfTransform.position + new Vector3(-50f,0,0),_tankSkillDescribe.commonAttack3);
    }
    
    public void PassivitySkillClick1(Transform selfTransform)
    {
        ShowSkillDescribe(selfTransform.position,_tankSkillDescribe.passivity1);
    }
    public void PassivitySkillClick2(Transform selfTransform)
    {
        ShowSkillDescribe(selfTransform.position,_tankSkillDescribe.passivity2);
    }
    public void PassivitySkillClick3(Transform selfTransform)
    {
        ShowSkillDescribe(selfTransform.position,_tankSkillDescribe.passivity3);
    }
    public void PassivitySkillClick4(Transform selfTransform)
    {
        ShowSkillDescribe(selfTransform.position,_tankSkillDescribe.passivity4);
    }
    public void PassivitySkillClick5(Transform selfTransform)
    {
        ShowSkillDescribe(selfTransform.position,_tankSkillDescribe.passivity5);
    }
    public void PassivitySkillClick6(Transform selfTransform)
    {
        ShowSkillDescribe(selfTransform.position,_tankSkillDescribe.passivity6);
    }
}
