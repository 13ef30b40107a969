/*
 * Gives a button press feedback by scaling it to changeScale on pointer down and back to 1 on
 * pointer up, each as a DOTween tween lasting time seconds. Start registers both handlers on the
 * object's EventTrigger, and _selectSelf links the pair so only a press that began here is undone
 * on release. OnClickBegin is a separate iTween path.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonCommon : MonoBehaviour
{
    /// <summary>
    /// 按下按钮切换大小量
    /// </summary>
    public float changeScale = 1.1f;

    /// <summary>
    /// 变化时间
    /// </summary>
    public float time = .05f;

    /// <summary>
    /// Set on pointer down and cleared on release or re-enable; UpClick restores the scale only
    /// while it is true.
    /// </summary>
    private bool _selectSelf;

    private void OnEnable()
    {
        _selectSelf = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        Button btn = GetComponent<Button>();
        EventTrigger eventTrigger = GetComponent<EventTrigger>();
        EventTrigger.Entry downEntry=new EventTrigger.Entry();
        EventTrigger.Entry upEntry=new EventTrigger.Entry();
        // Both components are required; if either is missing, no handlers are added and the button
        // never scales.
        if (!btn||!eventTrigger)
        {
            return;
        }

        downEntry.eventID = EventTriggerType.PointerDown;
        upEntry.eventID = EventTriggerType.PointerUp;
        //关键点：初始化你们的触发事件代码
        
        downEntry.callback = new EventTrigger.TriggerEvent();
        //下面时间传统写法
        downEntry.callback.AddListener(DownClick);
        eventTrigger.triggers.Add(downEntry);

        upEntry.callback = new EventTrigger.TriggerEvent();
        //下面时间传统写法
        upEntry.callback.AddListener(UpClick);
        eventTrigger.triggers.Add(upEntry);
    }
    
    private void DownClick(BaseEventData pointData)
    {
        _selectSelf = true;
        PlayScaleAnim();
        Debug.Log("按下了!");
    }
    
    private void UpClick(BaseEventData pointData)
    {
        if (_selectSelf)
        {
            RecoverScaleAnim();
            _selectSelf = false;
        }
        Debug.Log("抬起了!");
    }
    
    private void PlayScaleAnim()
    {
        DOTween.Sequence().Insert(0,gameObject.transform.DOScale(new Vector3(changeScale, changeScale, changeScale), time))
            .SetEase(Ease.OutSine);
    }

    private void RecoverScaleAnim()
    {
        DOTween.Sequence().Insert(0,gameObject.transform.DOScale(new Vector3(1, 1, 1), time))
            .SetEase(Ease.OutSine);
    }

    public void OnClickBegin()
    {
        // Scales only local x and y to changeScale; z is left as is, and nothing on this path
        // scales back.
        iTween.ScaleTo(gameObject, iTween.Hash("x", changeScale, "y", changeScale, "time", time, "islocal", true,"EaseType", "linear", "loopType", iTween.LoopType.none));
    }
}
