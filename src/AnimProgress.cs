/*
 * Drives a Scrollbar's size either at once or by a linear tween toward a new value over `speed`
 * seconds. SetAnimationTo records the start and end points and resets elapsed time, and Update
 * advances that time each frame and writes the blended value through SetProgressBar. Update does
 * nothing unless a Scrollbar sits on this same GameObject.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AnimProgress : MonoBehaviour
{
    // 动画时间
    public float speed = 0.2f;
    // 是否在播放动画
    private bool _inAnim;
    // 当前播放动画的数值
    private float _currentAnimValue;

    // 进度
    private float _progress;

    // 动画播放框1后应该要到达值
    private float _animTo;

    private float _animFrom;

    private float _animDt;

    private Scrollbar _progressBar;
    public Scrollbar selfProgressBar;
    public void Awake()
    {
        _progressBar = gameObject.GetComponent<Scrollbar>();
    }

    // Use this for initialization
    public void Start()
    {

    }

    // 设置自己组件的值
    public void SetProgressBar(float progress)
    {
        // Writes to the Scrollbar on this object when present, otherwise falls back to the
        // inspector-assigned selfProgressBar.
        if (_progressBar)
        {
            _progressBar.size = progress;
            return;
        }
        selfProgressBar.size = progress;
    }

    // 设置进度条
    public void SetProgress(float progress)
    {
        _progress = progress;
    }
    // 设置当前需要播放的进入条进度条
    public void SetAnimationTo(float progress)
    {
        _animTo = progress;
        // Restarting from the currently shown value, not the old target, keeps the bar from
        // jumping when a new target arrives mid-tween.
        if (_inAnim)
        {
            _animFrom = _currentAnimValue;
        }
        else
        {
            _animFrom = _progress;
        }
        _inAnim = true;
        _animDt = 0;

        // The stored progress becomes the target right away, so GetProgress reports the
        // destination even while the bar is still moving.
        _progress = progress;
    }

    public float GetProgress()
    {
        return _progress;
    }

    // 每帧调用
    public void Update()
    {
        if (_progressBar)
        {
            // 播放动画
            if (_inAnim)
            {
                _animDt += Time.deltaTime;
                // Clamping ends the tween exactly on the target: with speed 0.2 and elapsed 0.25,
                // elapsed becomes 0.2, scale is 1 and the value equals _animTo.
                if (_animDt > speed)
                {
                    //播放完成
                    _animDt = speed;
                    _inAnim = false;
                }
                float scale = _animDt / speed;
                _currentAnimValue = _animFrom + (_animTo - _animFrom) * scale;
                SetProgressBar(_currentAnimValue);
            }
            else
            {
                SetProgressBar(_progress);
            }
        }
    }
}
