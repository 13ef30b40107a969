/*
 * Drives a two-point beam effect made of a LineRenderer between a head and a tail world position,
 * plus optional head and tail effect objects. Begin stores the endpoints and the duration, sets
 * the first width and two line points, and starts the run. Each Update then advances elapsed time,
 * sets the width from the curve, and restarts any stopped child particle system until the duration
 * is used up. SetHeadPosition and SetTailPosition move the endpoints during a run, and Stop ends
 * it early. Awake must run before Begin, because Begin and Stop use the particle arrays it caches.
 */
using System.Collections;
using UnityEngine;

public class Beam : MonoBehaviour
{
    public float duration = 0.5f;    //光束持续时间
    public AnimationCurve lineWidthCurveByLifeTime = AnimationCurve.Constant(1, 1, 1);    //线宽按时间的曲线
    public float lineMaxWidth = 0.5f; //线条的最大宽度

    /// <summary>
    /// Starts true, so Update does nothing until Begin is called.
    /// </summary>
    private bool _isStop = true;

    //所有的粒子特效
    private ParticleSystem[] _allParticles;
    //头部的粒子特效
    private ParticleSystem[] _headParticles;
    //尾部的粒子特效
    private ParticleSystem[] _tailParticles;

    //标记头部和尾部的世界坐标
    private Vector3 _headWorldPos;
    private Vector3 _tailWorldPos;

    //已经经过的时间
    private float _timeUsed;

    [Header("Line Renderer 设置")]
    public LineRenderer line;

    [Header("头/尾 设置")]
    public GameObject headEffect;
    public GameObject tailEffect;

    void Awake()
    {
        _allParticles = GetComponentsInChildren<ParticleSystem>();
        if (headEffect)
        {
            // The head and tail arrays stay null when their object is unassigned, which is why
            // Stop checks them for null.
            _headParticles = headEffect.GetComponentsInChildren<ParticleSystem>();
        }
        if(tailEffect)
        {
            _tailParticles = tailEffect.GetComponentsInChildren<ParticleSystem>();
        }
    }

    //开始释放光束
    public void Begin(float beamDuration, Vector3 headWorldPos, Vector3 tailWorldPos)
    {
        _timeUsed = 0;
        _headWorldPos = headWorldPos;
        _tailWorldPos = tailWorldPos;
        // Replaces the inspector value, so the curve is sampled over beamDuration.
        duration = beamDuration;
        if (line)
        {
            // At the start the ratio is 0. For example, the default constant curve gives 1 × 0.5 =
            // a width of 0.5.
            var currentWidth = lineWidthCurveByLifeTime.Evaluate(Mathf.Clamp(_timeUsed / duration, 0f, 1f)) * lineMaxWidth;
            SetLineWidth(currentWidth);            
            // Always resets the line to two points, index 0 for the head and index 1 for the tail,
            // which SetHeadPosition and SetTailPosition depend on.
            SetLinePositions(new Vector3[2] { headWorldPos, tailWorldPos }, 2);
        }

        if (headEffect)
        {
            headEffect.transform.position = _headWorldPos;
        }

        if(tailEffect)
        {
            //清空粒子 解决拖尾残留问题 (但是会有一帧的空白)
            foreach (var particle in _tailParticles)
            {
                particle.Clear();
            }
            //尾部首先要设置到头部位置
            tailEffect.transform.position = _headWorldPos;
            //而后下一帧设置正确的位置 解决拖尾残留问题
            StartCoroutine(ChangeTrialEffectPositionCoroutine(_tailWorldPos));
        }

        _isStop = false;
    }

    //这么处理是为了解决 Trail Render显示TestTrail 效果
    //如果直接在 Begin() 里修改尾部坐标 会导致到下一个Update() 才会显示正确位置 总共两个Update() Trail效果才显示为正常的样式
    //添加此协程可使得finalPos坐标的设置 在下一帧生效  使得用户感觉更明显
    IEnumerator ChangeTrialEffectPositionCoroutine(Vector3 pos)
    {
        // Waits one frame.
        yield return null;
        if (tailEffect)
        {
            tailEffect.transform.position = _tailWorldPos;
        }
    }

    //设置全部坐标
    private void SetLinePositions(Vector3[] points, int positionCount)
    {
        line.positionCount = positionCount;
        // When the line is not in world space, its points are relative to its own transform, so
        // each world point is converted.
        if (line.useWorldSpace)
        {
            line.SetPositions(points);
        }
        else
        {
            //转换为局部坐标
            Vector3[] localPoints = new Vector3[positionCount];
            // Reads positionCount entries, so points must have at least that many.
            for (int i = 0; i < positionCount; i++)
            {
                localPoints[i] = line.transform.InverseTransformPoint(points[i]);
            }
            line.SetPositions(localPoints);
        }
    }

    //设置两个点的坐标
    public void SetPositions(Vector3 headWorldPos, Vector3 tailWorldPos)
    {
        SetHeadPosition(headWorldPos);
        SetTailPosition(tailWorldPos);
    }

    //设置头部位置
    public void SetHeadPosition(Vector3 headWorldPos)
    {
        _headWorldPos = headWorldPos;
        // The count guard skips the line update before Begin has set two points.
        if (line && line.positionCount >= 1)
        {
            var pos = line.useWorldSpace ? _headWorldPos : line.transform.InverseTransformPoint(_headWorldPos);
            line.SetPosition(0, pos);
        }

        if (headEffect)
        {
            headEffect.transform.position = _headWorldPos;
        }
    }

    //设置尾部位置
    public void SetTailPosition(Vector3 tailWorldPos)
    {
        _tailWorldPos = tailWorldPos;
        if (line && line.positionCount >= 2)
        {
            var pos = line.useWorldSpace ? _tailWorldPos : line.transform.InverseTransformPoint(_tailWorldPos);
            line.SetPosition(1, pos);
        }

        if (tailEffect)
        {
            tailEffect.transform.position = _tailWorldPos;
        }
    }

    void Update()
    {
        if (_isStop)
        {
            return;
        }
        _timeUsed += Time.deltaTime;
        // Clamping makes the last sample land exactly at ratio 1. For example, with a duration of
        // 0.5 and 0.52 elapsed, time is set to 0.5.
        if (_timeUsed >= duration)
        {
            _timeUsed = duration;
            _isStop = true;
        }
        if (line)
        {
            var currentWidth = lineWidthCurveByLifeTime.Evaluate(Mathf.Clamp(_timeUsed / duration, 0f, 1f)) * lineMaxWidth;
            SetLineWidth(currentWidth);
        }

        // Every child system is replayed each frame during a run, so one-shot systems keep
        // restarting until the beam ends.
        foreach (var particle in _allParticles)
        {
            if (!particle.isPlaying)
            {
                particle.Play();
            }
        }
    }

    public void Stop()
    {
        if (!_isStop)
        {
            _isStop = true;
            // The width is not updated here, so the line keeps its last width.
            _timeUsed = duration;

            // Only the head and tail systems are stopped; other children are left as they are.
            if (_headParticles != null)
            {
                foreach (var particle in _headParticles)
                {
                    if (particle.isPlaying)
                    {
                        particle.Stop();
                    }
                }
            }
            if (_tailParticles != null)
            {
                foreach (var particle in _tailParticles)
                {
                    if (particle.isPlaying)
                    {
                        particle.Stop();
                    }
                }
            }
        }
    }

    //设置宽度
    private void SetLineWidth(float width)
    {
        // This scales the LineRenderer's own width curve rather than replacing it.
        line.widthMultiplier = width;
    }
}
