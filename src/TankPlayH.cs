/*
 * Shows the three tank slots (left assistant, main, right assistant) as 3D previews and lets the
 * player spin a preview by dragging sideways or reassign a slot by dropping a dragged list tank on
 * it. A list item broadcasts its tank name on press; TankSlide stores it, and on release Update
 * checks which slot rect the pointer is over and calls ChangeTank. ChangeTank rewrites the saved
 * TankUnlockData, swapping tanks between slots, then rebuilds the previews and the home tank list.
 * Previews not being dragged spin continuously in SyncSpin.
 */
using TMPro;
using UnityEngine;
using BridaRa;

public class TankPlayH : MonoBehaviour
{
    public GameObject showLeftPreviewRoot;
    public GameObject showMainPreviewRoot;
    public GameObject showRightPreviewRoot;
    
    public TextMeshProUGUI leftLabel;
    public TextMeshProUGUI mainLabel;
    public TextMeshProUGUI rightLabel;
    
    public Transform tankMainTouchArea;
    public Transform tankLeftTouchArea;
    public Transform tankRightTouchArea;

    /// <summary>
    /// Set by a press inside the matching slot rect and cleared on release; while set, SyncSpin
    /// leaves that preview alone and drag rotation applies.
    /// </summary>
    private bool _openTouchMain;
    private bool _openTouchLeft;
    private bool _openTouchRight;

    private RectTransform _mainRectTransform;
    private RectTransform _leftRectTransform;
    private RectTransform _rightRectTransform;
    
    /// <summary>
    /// Pointer position at the press, the point the drag angle is measured from.
    /// </summary>
    private Vector3 _touchBeginPos;
    /// <summary>
    /// Last drag direction relative to the press point; it is not reset on press, so it carries
    /// over into the next drag.
    /// </summary>
    private bool isLeft = false;
    private float moveChangeDotX;
    /// <summary>
    /// Y angle the drag offset is added to; taken at press and retaken when a drag turns back
    /// right.
    /// </summary>
    private float initialAngle;
    private Transform slideTankTransform;
    /// <summary>
    /// Holds the euler angles at press; rotation keeps their x and z and changes only y.
    /// </summary>
    private Vector3 originalTankPos;
    /// <summary>
    /// Set when a list item starts a drag and cleared at the next release, so only releases of such
    /// drags can change slots.
    /// </summary>
    private bool _isTankSlide;
    private string _changeTankName;

    [HideInInspector]
    public float speed = 30;
    /// <summary>
    /// Degrees of turn per pixel of drag.
    /// </summary>
    private float rotateStandard = 1f;

    public HomeTankManage homeTankManage;

    private void OnEnable()
    {
        // Drops a pending slot change left over from before the page was hidden.
        _isTankSlide = false;
        RefreshUi();
        // Subscribed only while enabled, so list drags started while this page is hidden are not
        // recorded.
        EventManager.AddListener<string>(GameUIEvent.SliderChangeTank, TankSlide);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener<string>(GameUIEvent.SliderChangeTank, TankSlide);
    }

    private void TankSlide(string tankName)
    {
        _isTankSlide = true;
        _changeTankName = tankName;
    }

    public void RefreshUi()
    {
        // Destroy is deferred, so the old previews remain until the end of the frame while the new
        // ones are spawned beside them.
        CommonFunction.RemoveAllChildNode(showLeftPreviewRoot.transform);
        CommonFunction.RemoveAllChildNode(showMainPreviewRoot.transform);
        CommonFunction.RemoveAllChildNode(showRightPreviewRoot.transform);

        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();
        string leftTankName = tankUnlockData.leftAssistantOfficerTankName;
        string mainTankName = tankUnlockData.mainOfficerTankName;
        string rightTankName = tankUnlockData.rightAssistantOfficerTankName;
        
        // The main slot always gets a label and a preview; an empty side-slot name gives
        // placeholder text and no preview.
        mainLabel.text = TankConfig.GetTankConfig(mainTankName).shopName;
        if (leftTankName != "")
        {
            TankManage.SpawnSkinPreview(showLeftPreviewRoot, leftTankName, 1f);
            leftLabel.text = TankConfig.GetTankConfig(leftTankName).shopName;
        }
        else
        {
            leftLabel.text = "暂无";
        }

        TankManage.SpawnSkinPreview(showMainPreviewRoot, mainTankName, 1f);
        if (rightTankName != "")
        {
            TankManage.SpawnSkinPreview(showRightPreviewRoot, rightTankName, 1f);
            rightLabel.text = TankConfig.GetTankConfig(rightTankName).shopName;
        }
        else
        {
            rightLabel.text = "暂无";
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        _mainRectTransform = tankMainTouchArea.GetComponent<RectTransform>();
        _leftRectTransform = tankLeftTouchArea.GetComponent<RectTransform>();
        _rightRectTransform = tankRightTouchArea.GetComponent<RectTransform>();
    }

    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _touchBeginPos = Input.mousePosition;
            // Tested as main, then left, then right, so where rects overlap the earlier one wins;
            // a press outside all three starts no rotation.
            bool isMainTouchRect = IsTouchAssignRect(_mainRectTransform);
            bool isLeftTouchRect = IsTouchAssignRect(_leftRectTransform);
            bool isRightTouchRect = IsTouchAssignRect(_rightRectTransform);
            if (isMainTouchRect)
            {
                _openTouchMain = true;
                initialAngle = showMainPreviewRoot.transform.eulerAngles.y;
                slideTankTransform = showMainPreviewRoot.transform;
                originalTankPos = slideTankTransform.eulerAngles;
            }
            else if (isLeftTouchRect)
            {
                _openTouchLeft = true;
                initialAngle = showLeftPreviewRoot.transform.eulerAngles.y;
                slideTankTransform = showLeftPreviewRoot.transform;
                originalTankPos = slideTankTransform.eulerAngles;
            }
            else if (isRightTouchRect)
            {
                _openTouchRight = true;
                initialAngle = showRightPreviewRoot.transform.eulerAngles.y;
                slideTankTransform = showRightPreviewRoot.transform;
                originalTankPos = slideTankTransform.eulerAngles;
            }
        }

        if (_openTouchMain || _openTouchLeft || _openTouchRight)
        {
            if (slideTankTransform)
            {
                Vector3 touchPos = Input.mousePosition;
                float x = Input.mousePosition.x;
                // Reset to the press point every frame, so the direction-change branches below
                // alter only the current frame's offset.
                moveChangeDotX = _touchBeginPos.x;
                // Right of the press point the angle falls by one degree per pixel: press at 100,
                // pointer at 130 and initialAngle 20 give y = -10.
                if (x > moveChangeDotX)
                {
                    // On turning back right, initialAngle is retaken from the current y, and this
                    // frame's offset is zero, so the angle holds.
                    if (isLeft)
                    {
                        isLeft = false;
                        moveChangeDotX = touchPos.x;
                        initialAngle = slideTankTransform.eulerAngles.y;
                    }

                    float changeValue = (moveChangeDotX - touchPos.x) * rotateStandard;
                    changeValue += initialAngle;
                    slideTankTransform.eulerAngles = new Vector3(originalTankPos.x,changeValue,originalTankPos.z);
                }
                else if (x < moveChangeDotX)
                {
                    // On the frame the direction flips to left the offset is zero, so y is set to
                    // initialAngle.
                    if (!isLeft)
                    {
                        isLeft = true;
                        moveChangeDotX = touchPos.x;
                    }
                    float changeValue = (moveChangeDotX - touchPos.x) * rotateStandard;
                    changeValue += initialAngle;
                    slideTankTransform.eulerAngles = new Vector3(originalTankPos.x,changeValue,originalTankPos.z);
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Every release clears all three flags, so spinning resumes for every preview.
            _openTouchMain = false;
            _openTouchLeft = false;
            _openTouchRight = false;
            
            if (_isTankSlide)
            {
                // Slots are hit-tested at the release position, not the press position.
                bool isMainTouchRect = IsTouchAssignRect(_mainRectTransform);
                bool isLeftTouchRect = IsTouchAssignRect(_leftRectTransform);
                bool isRightTouchRect = IsTouchAssignRect(_rightRectTransform);
                if (isMainTouchRect)
                {
                    //操作主副官
                    ChangeTank(2);
                }
                else if (isLeftTouchRect)
                {
                    //操作左副官
                    ChangeTank(1);
                }
                else if (isRightTouchRect)
                {
                    //操作右副官
                    ChangeTank(3);
                }
                // Cleared whether or not the drop landed on a slot, so a missed drop is discarded.
                _isTankSlide = false;
            }
        }

        SyncSpin();
    }

    //1左副官   2主官     3右副官
    public void ChangeTank(int changeOfficerNumber)
    {
        // Reads the saved slots fresh, edits them and writes them back only at the end, so an
        // early return after a toast leaves everything unchanged.
        TankUnlockData unlockData = TankUnlockData.GetTankUnlockData();
        if (changeOfficerNumber == 1)
        {
            //原本左副官角色名
            string originLeftTankName = unlockData.leftAssistantOfficerTankName;
            //关键点：即将被切换的角色目前到底在哪个位置？(左副官/主官/右副官）
            if (_changeTankName == unlockData.rightAssistantOfficerTankName)
            {
                // Swap example: left A, main B, right C; dropping C on left gives left C, right A,
                // main B.
                unlockData.rightAssistantOfficerTankName = originLeftTankName;
            }
            else if (_changeTankName == unlockData.mainOfficerTankName)
            {
                //关键点：如果原本左副官是空的，主官位置不允许被换成空字符串
                if (originLeftTankName != "")
                {
                    // Main swaps with left only when left was filled, so main never becomes empty
                    // this way.
                    unlockData.mainOfficerTankName = originLeftTankName;
                }
                else
                {
                    Toast.Show("切换左副官失败");
                    return;
                }
            }
            // A tank in no slot simply replaces the old left tank, which leaves the slots.
            unlockData.leftAssistantOfficerTankName = _changeTankName;
        }
        else if (changeOfficerNumber == 2)
        {
            //如果目标角色在右副官
            if (_changeTankName == unlockData.rightAssistantOfficerTankName)
            {
                // Swap example: left A, main B, right C; dropping C on main gives main C, right B.
                unlockData.rightAssistantOfficerTankName = unlockData.mainOfficerTankName;
            }
            else if (_changeTankName == unlockData.leftAssistantOfficerTankName)
            {
                unlockData.leftAssistantOfficerTankName = unlockData.mainOfficerTankName;
            }
            // A tank in neither side slot replaces the main tank outright.
            unlockData.mainOfficerTankName = _changeTankName;
        }
        else if (changeOfficerNumber == 3)
        {
            string originRightTankName = unlockData.rightAssistantOfficerTankName;
            if (_changeTankName == unlockData.leftAssistantOfficerTankName)
            {
                // Mirrors the left case: left A, right C; dropping A on right gives right A, left
                // C.
                unlockData.leftAssistantOfficerTankName = originRightTankName;
            }
            else if (_changeTankName == unlockData.mainOfficerTankName)
            {
                //关键点：如果原本的右副官不可以为空
                if (originRightTankName != "")
                {
                    unlockData.mainOfficerTankName = originRightTankName;   //关键点：调换角色所在的位置号
                }
                else
                {
                    Toast.Show("切换右副官失败");
                    return;
                }
            }
            unlockData.rightAssistantOfficerTankName = _changeTankName;
        }
        // Saves first, then rebuilds the previews and the home tank list from the saved data.
        TankUnlockData.SetTankUnlockData(unlockData);
        RefreshUi();
        RefreshUnlockTankItem();
    }

    private void RefreshUnlockTankItem()
    {
        homeTankManage.RefreshUnlockItem();
    }

    private void SyncSpin()
    {
        if (!_openTouchMain)
        {
            // Spins around the world down axis, about 0.5 degrees per frame at speed 30 and 60
            // frames per second.
            showMainPreviewRoot.transform.Rotate(Vector3.down * (speed * Time.deltaTime),Space.World);
        }

        if (!_openTouchLeft)
        {
            showLeftPreviewRoot.transform.Rotate(Vector3.down * (speed * Time.deltaTime),Space.World);
        }
        
        if (!_openTouchRight)
        {
            showRightPreviewRoot.transform.Rotate(Vector3.down * (speed * Time.deltaTime),Space.World);
        }
    }
    
    private bool IsTouchAssignRect(RectTransform rect)
    {
        Vector3 [] fourCorners = new Vector3[4];
        rect.GetWorldCorners(fourCorners);
        Vector3 mousePosition = Input.mousePosition;
        // Compares screen pixels with world corners, which agree on a screen-space overlay canvas.
        return (mousePosition.x >= fourCorners[0].x && mousePosition.x <= fourCorners[2].x && mousePosition.y >= fourCorners[0].y && mousePosition.y <= fourCorners[2].y);
    }
}
