/*
 * Drives the home screen panel. It shows the saved left, main and right tanks as spinning 3D
 * previews with level and name panels, lets the player drag any one of them to turn it by hand,
 * and opens the settings slide-in and several dialogs. OnEnable rebuilds the previews from
 * TankUnlockData and subscribes to the events that show or hide them, and OnDisable removes the
 * same listeners. Each frame Update runs the drag state: a press picks a preview, dragging sets
 * its yaw, and release ends the drag. SyncSpin then turns every preview that is not being dragged.
 * The play buttons spend stamina where required and load another scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using TMPro;
using BridaRa;
using BridaRa.Dialog;

public class HomePlayManage : PanelInstance
{
    #region Mono

    [SerializeField] public GameObject settingGameObject;
    [SerializeField] public GameObject changePanelHurdle;
    [SerializeField] public GameObject topDataRoot;
    [SerializeField] public GameObject morePatternView;
    [SerializeField] public GameObject vipView;
    [SerializeField] public GameObject getChestView;
    [SerializeField] public TextMeshProUGUI levelText;
    [SerializeField] public GameObject showLeftPreviewRoot;
    [SerializeField] public GameObject showMainPreviewRoot;
    [SerializeField] public GameObject showRightPreviewRoot;
    [SerializeField] public GameObject leftPlatform;
    [SerializeField] public GameObject mainPlatform;
    [SerializeField] public GameObject rightPlatform;

    /// <summary>
    /// 触摸区域
    /// </summary>
    [SerializeField] public Transform tankMainTouchArea;
    [SerializeField] public Transform tankLeftTouchArea;
    [SerializeField] public Transform tankRightTouchArea;

    #endregion

    #region Tool

    /// <summary>
    /// Auto-spin rate in degrees per second used by SyncSpin; at 30, a full turn takes 12 seconds.
    /// </summary>
    [HideInInspector] public float speed = 30;
    public bool openTankSpin = true;

    /// <summary>
    /// 移动触摸条件
    /// </summary>
    private bool _openTouchMain = false;

    private bool _openTouchLeft = false;
    private bool _openTouchRight = false;

    /// <summary>
    /// 转动homePlay main坦克-panl
    /// </summary>
    private RectTransform _mainRectTransform;

    /// <summary>
    /// 转动homePlay left坦克-panel
    /// </summary>
    private RectTransform _leftRectTransform;

    /// <summary> 
    /// 转动homePlay right坦克-panel
    /// </summary>
    private RectTransform _rightRectTransform;


    /// <summary>
    /// 滑动开始触控点
    /// </summary>
    private Vector3 _touchBeginPos;

    /// <summary>
    /// 确认转向 是否向左
    /// </summary>
    private bool isLeft = false;

    /// <summary>
    /// 滑动轴 值不同时 发生方向转向
    /// </summary>
    private float moveChangeDotX;

    /// <summary>
    /// 滑动旋转轴标准
    /// </summary>
    private float rotateStandard = 1f;

    /// <summary>
    /// Yaw in degrees of the dragged preview when the press or the last rightward turn began; the
    /// drag offset is added to it.
    /// </summary>
    private float initialAngle;

    /// <summary>
    /// Preview root chosen by the last press. It stays set after release, and only the touch flags
    /// decide whether it is turned.
    /// </summary>
    private Transform slideTankTransform;
    /// <summary>
    /// Euler angles of that root at the press; their x and z are reapplied while dragging so that
    /// only the yaw changes.
    /// </summary>
    private Vector3 originalTankPos;

    /// <summary>
    /// 确认修改下标
    /// </summary>
    private int _changeOfficerNumber;

    /// <summary>
    /// 更换坦克prefab
    /// </summary>
    [SerializeField] public GameObject changeTankPrefab;

    /// <summary>
    /// down Root
    /// </summary>
    [SerializeField] public GameObject downRoot;

    /// <summary>
    /// 银币label
    /// </summary>
    [SerializeField] public CoinLabel coinLabel;

    /// <summary>
    /// 钻石label
    /// </summary>
    [SerializeField] public DiamondLabel diamondLabel;

    [SerializeField] public GameObject chipViewPrefab;

    /// <summary>
    /// 操作介绍
    /// </summary>
    [SerializeField] public TankIntroduceData mainTankIntroduceData;
    [SerializeField] public TankIntroduceData leftTankIntroduceData;
    [SerializeField] public TankIntroduceData rightTankIntroduceData;
    
    #endregion

    #region Override

    private void Start()
    {
        VipData.GetVipLocalityData();
        
        DynamicGI.UpdateEnvironment();

        // Caches the RectTransforms that Update hit-tests on each press; Start runs before the
        // first Update reads them.
        _mainRectTransform = tankMainTouchArea.GetComponent<RectTransform>();
        _leftRectTransform = tankLeftTouchArea.GetComponent<RectTransform>();
        _rightRectTransform = tankRightTouchArea.GetComponent<RectTransform>();
    }


    /// <summary>
    /// Runs on every enable, so the settings panel is closed and the previews are rebuilt each time
    /// the panel reappears. Each listener is paired with a removal in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        settingGameObject.SetActive(false);
        RefreshUi();
        
        EventManager.AddListener(GameUIEvent.ChestListOpenChestEnd, ShowPreviewTank);
        EventManager.AddListener(GameUIEvent.OpenHomeTankShow, ShowPreviewTank);
        EventManager.AddListener(GameUIEvent.CloseHomeTankShow, ClosePreviewTank);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener(GameUIEvent.ChestListOpenChestEnd, ShowPreviewTank);
        EventManager.RemoveListener(GameUIEvent.OpenHomeTankShow, ShowPreviewTank);
        EventManager.RemoveListener(GameUIEvent.CloseHomeTankShow, ClosePreviewTank);
    }

    #endregion

    /// <summary>
    /// 显示预览坦克
    /// </summary>
    private void ShowPreviewRootTank(bool show)
    {
        showLeftPreviewRoot.SetActive(show);
        showMainPreviewRoot.SetActive(show);
        showRightPreviewRoot.SetActive(show);

        // Only leftPlatform is checked, and its presence decides whether all three platforms are
        // toggled.
        if (leftPlatform)
        {
            leftPlatform.SetActive(show);
            mainPlatform.SetActive(show);
            rightPlatform.SetActive(show);
        }
    }

    private void ShowPreviewTank()
    {
        ShowPreviewRootTank(true);
    }

    public void ClosePreviewTank()
    {
        ShowPreviewRootTank(false);
    }

    /// <summary>
    /// Clears all three preview roots before spawning, so repeated calls never stack models. The
    /// main tank is always spawned, while left and right are skipped when their saved name is
    /// empty.
    /// </summary>
    public void RefreshUi()
    {
        //显示
        levelText.text = "第" + GamePlayerData.GetLevel() + "关";


        //移除
        CommonFunction.RemoveAllChildNode(showLeftPreviewRoot.transform);
        CommonFunction.RemoveAllChildNode(showMainPreviewRoot.transform);
        CommonFunction.RemoveAllChildNode(showRightPreviewRoot.transform);

        //添加
        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();

        string left = tankUnlockData.leftAssistantOfficerTankName;
        string main = tankUnlockData.mainOfficerTankName;
        string right = tankUnlockData.rightAssistantOfficerTankName;
        
        SetTankIntroduceData(mainTankIntroduceData, main);
        SetTankIntroduceData(leftTankIntroduceData, left);
        SetTankIntroduceData(rightTankIntroduceData, right);
        
        if (left != "")
        {
            TankManage.SpawnSkinPreview(showLeftPreviewRoot, left);
        }

        TankManage.SpawnSkinPreview(showMainPreviewRoot, main);

        if (right != "")
        {
            TankManage.SpawnSkinPreview(showRightPreviewRoot, right);
        }
    }

    /// <summary>
    /// 设置坦克操作演示
    /// </summary>
    /// <param name="tankIntroduceData"></param>
    /// <param name="tankName"></param>
    private void SetTankIntroduceData(TankIntroduceData tankIntroduceData, string tankName)
    {
        if (!tankIntroduceData) return;
        // An empty name means the slot has no tank, so its panel is hidden instead of filled.
        if (tankName == "")
        {
            tankIntroduceData.gameObject.SetActive(false);
            return;
        }
        else
        {
            tankIntroduceData.gameObject.SetActive(true);
        }
        // Fills the panel with the tank's current level and its shop name from TankConfig.
        string lv = TankManage.GetTankLevel(tankName).ToString();
        TankConfigItem tankConfig = TankConfig.GetTankConfig(tankName);
        tankIntroduceData.SetData(lv, tankConfig.shopName);
    }

    /// <summary>
    /// 打开左侧设置view
    /// </summary>
    public void OpenSettingView()
    {
        // The labels' isCloseFlyEvent stays cleared while settings are open and is set again in
        // CloseSettingView.
        if (coinLabel) coinLabel.isCloseFlyEvent = false;
        if (diamondLabel) diamondLabel.isCloseFlyEvent = false;
        topDataRoot.SetActive(false);
        changePanelHurdle.SetActive(false);
        settingGameObject.SetActive(true);
        // The panel is snapped to x = -163 and slid to x = 0 over 0.2 s in local space.
        Vector3 position = settingGameObject.transform.localPosition;
        position.x = -163;
        settingGameObject.transform.localPosition = position;
        iTween.MoveTo(settingGameObject, iTween.Hash(
            "x", 0,
            "time", 0.2f,
            "islocal", true,
            "EaseType", "linear"));
    }

    public void CloseSettingView()
    {
        Vector3 position = settingGameObject.transform.localPosition;
        position.x = -163;
        // Slides the panel back to x = -163; iTween sends the OnHideSettingGameObject message when
        // the tween finishes.
        iTween.MoveTo(settingGameObject, iTween.Hash(
            "x", position.x,
            "time", 0.2f,
            "islocal", true,
            "EaseType", "linear",
            "oncomplete", "OnHideSettingGameObject"));

        if (coinLabel) coinLabel.isCloseFlyEvent = true;
        if (diamondLabel) diamondLabel.isCloseFlyEvent = true;
    }

    public void OpenMorePatternView()
    {
        DialogManager.OpenDialog(morePatternView, new DialogManager.Option() { showPopupAnim = true, hideBlackMask = false });
    }

    public void OpenVipView()
    {
        DialogManager.OpenDialog(vipView, new DialogManager.Option { showPopupAnim = true, hideBlackMask = false });
    }

    /// <summary>
    /// Always passes the NORMAL chest configuration as the dialog's data, which triggers the chest
    /// config load on first use; the close callback does nothing.
    /// </summary>
    public void OpenGetChestView()
    {
        //根据宝箱顺序获得信息
        var item = HomeViewChestList.GetChestItemConfig(ChestType.NORMAL);
        //展示宝箱获取奖励弹窗界面
        DialogManager.OpenDialogWithData<ChestAwardsConfig>(getChestView, item,
            (dialogBase) => { }, new DialogManager.Option
            {
                showPopupAnim = true,
                hideBlackMask = false
            });
    }

    public void BeginGameClick()
    {
        // Stamina is checked with >= and deducted before the load starts: with 5 stamina and a
        // cost of 5, the level starts and leaves 0.
        if (GamePlayerData.GetStamina() >= StaminaMange.levelSpendStamina)
        {
            GamePlayerData.AddStamina(-StaminaMange.levelSpendStamina);
            StartCoroutine(OpenScene("EndlessRoad"));
        }
        else
        {
            Toast.Show("体力不足", 2f, 0.2f, null);
        }
    }

    public void BossMode()
    {
        // The Boss scene loads with no stamina check or cost.
        StartCoroutine(OpenScene("Boss"));
    }

    /// <summary>
    /// Polls the async load once per frame until it completes; the default single load mode
    /// replaces the current scene.
    /// </summary>
    IEnumerator OpenScene([NotNull] string sceneName)
    {
        var handle = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        while (!handle.isDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Adds every configured tank not already in the unlock list and marks its per-tank record
    /// unlocked, then saves the list once. Tanks already listed are left untouched, so repeated
    /// clicks add no duplicates.
    /// </summary>
    public void UnlockAllTankClick()
    {
        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();
        List<string> allTankName = TankConfig.GetAllTankName();
        List<string> tankUnlockList = tankUnlockData.tankUnlockList;
        for (int i = 0; i < allTankName.Count; i++)
        {
            string tankName = allTankName[i];
            bool isUnlocked = CommonFunction.ListContainString(tankUnlockList, tankName);
            if (!isUnlocked)
            {
                tankUnlockList.Add(tankName);
                string tankKey = TankConfig.GetTankConfig(tankName).tankKey;
                TankLocalityData tankLocalityData = TankLocalityData.GetLocalityData(tankKey);
                tankLocalityData.isUnlock = true;
                TankLocalityData.SetLocalityData(tankKey, tankLocalityData);
            }
        }

        tankUnlockData.tankUnlockList = tankUnlockList;
        TankUnlockData.SetTankUnlockData(tankUnlockData);
    }

    public void Update()
    {
        //判断坦克touch部分
        if (Input.GetMouseButtonDown(0))
        {
            // The first area hit in the order main, left, right becomes the drag target, so
            // overlapping areas favour main. A press outside all three starts no drag.
            _touchBeginPos = Input.mousePosition;
            var main = IsTouchAssignRect(_mainRectTransform);
            var left = IsTouchAssignRect(_leftRectTransform);
            var right = IsTouchAssignRect(_rightRectTransform);


            if (main)
            {
                _openTouchMain = true;
                initialAngle = showMainPreviewRoot.transform.localEulerAngles.y;
                slideTankTransform = showMainPreviewRoot.transform;
                originalTankPos = slideTankTransform.localEulerAngles;
            }
            else if (left)
            {
                _openTouchLeft = true;
                initialAngle = showLeftPreviewRoot.transform.localEulerAngles.y;
                slideTankTransform = showLeftPreviewRoot.transform;
                originalTankPos = slideTankTransform.localEulerAngles;
            }
            else if (right)
            {
                _openTouchRight = true;
                initialAngle = showRightPreviewRoot.transform.localEulerAngles.y;
                slideTankTransform = showRightPreviewRoot.transform;
                originalTankPos = slideTankTransform.localEulerAngles;
            }
        }

        // Runs every frame while a touch flag is set, including the press frame, where the offset
        // is zero.
        if (_openTouchMain || _openTouchLeft || _openTouchRight)
        {
            if (slideTankTransform)
            {
                Vector2 endPosition = Input.mousePosition;
                float mouseX = Input.mousePosition.x;
                // The pivot is reset to the press x every frame, so a pivot moved on a direction
                // change below lasts only for that frame.
                moveChangeDotX = _touchBeginPos.x;
                if (mouseX > moveChangeDotX)
                {
                    if (isLeft)
                    {
                        isLeft = false;
                        moveChangeDotX = endPosition.x;
                        // On a flip to rightward motion, the base becomes the current yaw, so this
                        // frame leaves the yaw unchanged.
                        initialAngle = slideTankTransform.localEulerAngles.y;
                    }

                    // Yaw falls as the pointer moves right of the pivot: pressed at x 100 on a
                    // root at 30°, moving to x 150 gives (100 - 150) × 1 + 30 = -20°.
                    var yaw = (moveChangeDotX - endPosition.x) * rotateStandard;
                    yaw += initialAngle;
                    slideTankTransform.localEulerAngles = new Vector3(originalTankPos.x, yaw, originalTankPos.z);
                }
                else if (mouseX < moveChangeDotX)
                {
                    if (!isLeft)
                    {
                        isLeft = true;
                        // On a flip to leftward motion only the pivot moves, so this frame's yaw
                        // equals initialAngle.
                        moveChangeDotX = endPosition.x;
                    }

                    // Moving left of the pivot raises the yaw by rotateStandard degrees per pixel,
                    // 1 by default.
                    var yaw = (moveChangeDotX - endPosition.x) * rotateStandard;
                    yaw += initialAngle;

                    slideTankTransform.localEulerAngles = new Vector3(originalTankPos.x, yaw, originalTankPos.z);
                }
            }
        }


        if (Input.GetMouseButtonUp(0))
        {
            // Clearing all flags lets SyncSpin resume spinning the released preview in the same
            // frame.
            _openTouchMain = false;
            _openTouchLeft = false;
            _openTouchRight = false;
        }


        SyncSpin();
    }

    private void SyncSpin()
    {
        // Each preview not under drag turns about its local down axis by speed × deltaTime
        // degrees, so the spin rate does not depend on frame rate.
        if (!_openTouchMain)
            showMainPreviewRoot.transform.Rotate(Vector3.down * (speed * Time.deltaTime), Space.Self);
        if (!_openTouchLeft)
            showLeftPreviewRoot.transform.Rotate(Vector3.down * (speed * Time.deltaTime), Space.Self);
        if (!_openTouchRight)
            showRightPreviewRoot.transform.Rotate(Vector3.down * (speed * Time.deltaTime), Space.Self);
    }

    private bool IsTouchAssignRect(RectTransform rect)
    {
        // GetWorldCorners fills bottom-left at index 0 and top-right at index 2. These corners are
        // compared directly with the pointer's screen pixels, and the edges count as inside.
        Vector3[] corners = new Vector3[4];
        rect.GetWorldCorners(corners);
        Vector3 touchPos = Input.mousePosition;


        return touchPos.x >= corners[0].x && // Left
               touchPos.x <= corners[2].x && // Right
               touchPos.y >= corners[0].y && // Bottom
               touchPos.y <= corners[2].y; // Top
    }

    /// <summary>
    /// 修改主坦克点击
    /// </summary>
    public void ChangeMainOfficerClick()
    {
        // Slot numbers passed to the change dialog are 1 for left, 2 for main and 3 for right.
        _changeOfficerNumber = 2;
        OpenChangeTankView(_changeOfficerNumber);
    }

    /// <summary>
    /// 修改左坦克点击
    /// </summary>
    public void ChangeLeftOfficerClick()
    {
        _changeOfficerNumber = 1;
        OpenChangeTankView(_changeOfficerNumber);
    }

    /// <summary>
    /// 修改右坦克点击
    /// </summary>
    public void ChangeRightOfficerClick()
    {
        _changeOfficerNumber = 3;
        OpenChangeTankView(_changeOfficerNumber);
    }

    /// <summary>
    /// 更换坦克界面
    /// </summary>
    private void OpenChangeTankView(object serial)
    {
        // Hides the previews and the bottom bar while the change dialog is up. The callback given
        // to DialogManager restores the bar, rebuilds the previews from the newly saved selection
        // and shows them again.
        ClosePreviewTank();
        downRoot.SetActive(false);
        DialogManager.OpenDialogWithData<object>(changeTankPrefab, serial,
            (dialogBase) =>
            {
                downRoot.SetActive(true);
                ChangePreviewTankList();
                ShowPreviewTank();
            }, new DialogManager.Option { showPopupAnim = true, hideBlackMask = false });
    }

    /// <summary>
    /// 更换页面坦克预览
    /// </summary>
    private void ChangePreviewTankList()
    {
        //移除
        CommonFunction.RemoveAllChildNode(showLeftPreviewRoot.transform);
        CommonFunction.RemoveAllChildNode(showMainPreviewRoot.transform);
        CommonFunction.RemoveAllChildNode(showRightPreviewRoot.transform);

        //添加
        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();

        // Same rebuild as RefreshUi without the level text, so the three slots reflect whatever
        // the dialog saved.
        string left = tankUnlockData.leftAssistantOfficerTankName;
        string main = tankUnlockData.mainOfficerTankName;
        string right = tankUnlockData.rightAssistantOfficerTankName;
        if (left != "")
        {
            TankManage.SpawnSkinPreview(showLeftPreviewRoot, left);
        }

        TankManage.SpawnSkinPreview(showMainPreviewRoot, main);

        if (right != "")
        {
            TankManage.SpawnSkinPreview(showRightPreviewRoot, right);
        }
        
        //操作介绍
        SetTankIntroduceData(mainTankIntroduceData, main);
        SetTankIntroduceData(leftTankIntroduceData, left);
        SetTankIntroduceData(rightTankIntroduceData, right);
    }

    /// <summary>
    /// 移除触控
    /// </summary>
    public void RemoveTankSlide()
    {
        // Ends any drag from outside Update, after which all three previews auto-spin again.
        _openTouchMain = false;
        _openTouchLeft = false;
        _openTouchRight = false;
    }

    public void OpenChipView()
    {
        DialogManager.OpenDialog(chipViewPrefab, new DialogManager.Option { showPopupAnim = true, hideBlackMask = false });
    }
}
