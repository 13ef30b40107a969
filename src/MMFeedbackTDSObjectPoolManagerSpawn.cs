using UnityEngine;
using MoreMountains.Feedbacks;
using System;
using UnityEngine.Serialization;

// adding this will create a new entry in the "Tools" dropdown of Feedbacks
[AddComponentMenu("")]
[FeedbackHelp("实例化指定Object, 延迟后销毁")]
[FeedbackPath("TDS/ObjectPoolManager Spawn")]
public class MMFeedbackTDSObjectPoolManagerSpawn : MMFeedback
{
	/// the possible ways to position the object
	public enum PositionModes { FeedbackPosition, Transform, WorldPosition, Script }

	[Header("Instantiate Object")]
	/// the object to instantiate
	[Tooltip("the object to instantiate")]
	[FormerlySerializedAs("VfxToInstantiate")]
	public GameObject GameObjectToInstantiate;

	[Header("Position")]
	/// the chosen way to position the object
	[Tooltip("the chosen way to position the object")]
	public PositionModes PositionMode = PositionModes.FeedbackPosition;

	/// the chosen way to position the object
	[Tooltip("the chosen way to position the object")]
	public bool AlsoApplyRotation = false;

	/// the chosen way to position the object
	[Tooltip("the chosen way to position the object")]
	public bool AlsoApplyScale = false;

	/// the transform at which to instantiate the object
	[Tooltip("the transform at which to instantiate the object")]
	[MMFEnumCondition("PositionMode", (int)PositionModes.Transform)]
	public Transform TargetTransform;

	/// the transform at which to instantiate the object
	[Tooltip("the transform at which to instantiate the object")]
	[MMFEnumCondition("PositionMode", (int)PositionModes.WorldPosition)]
	public Vector3 TargetPosition;

    /// the position offset at which to instantiate the object
    [Tooltip("the position offset at which to instantiate the object")]
	public Vector3 PositionOffset = Vector3.zero;

    [Header("Object Pool")]    
    /// the initial and planned size of this object pool
    [Tooltip("the initial and planned size of this object pool")]
    public int ObjectPoolSize = 5;

    [Header("Destroy")]
    /// 是否销毁
    [Tooltip("是否销毁")]
    public bool AutoDestroy = true;
    /// 延迟指定秒数销毁自己
    [MMCondition("AutoDestroy")]
	[Tooltip("延迟多少秒后销毁")]
	public float DestroyDelaySec = 1f;

    public Renderer targetRenderer; //目标颜色渲染器

    protected GameObject _newGameObject;

    /// <summary>
    /// FeedbackDuration reports the destroy delay scaled by the time multiplier, so the feedback
    /// sequence waits as long as the spawned object lives; setting it writes the raw, unscaled
    /// delay.
    /// </summary>
    public override float FeedbackDuration
    {
        get { return ApplyTimeMultiplier(DestroyDelaySec); }
        set { DestroyDelaySec = value; }
    }

    /// <summary>
    /// 自定义初始化
    /// </summary>
    /// <param name="owner"></param>
    protected override void CustomInitialization(GameObject owner)
    {
        base.CustomInitialization(owner);
        if (Active && (GameObjectToInstantiate!=null))
        {
            // The pool is created up front with ObjectPoolSize entries, so play-time spawns reuse
            // pooled instances rather than instantiating.
            ObjectPoolManager.New(GameObjectToInstantiate, ObjectPoolSize);
        }
    }

    /// <summary>
    /// On Play we instantiate our object(s) if needed
    /// </summary>
    /// <param name="position"></param>
    /// <param name="feedbacksIntensity"></param>
    protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
    {
        if (Active && (GameObjectToInstantiate != null))
        {
            // A delay of -1 is what gets passed when auto-destroy is off or the delay is zero or
            // negative.
            float destroyDelay = -1f;
            if (AutoDestroy && DestroyDelaySec > 0)
			{
                destroyDelay = ApplyTimeMultiplier(DestroyDelaySec);
			}

            // Spawn can return null; positioning and activation only run when an instance came
            // back.
            _newGameObject =  ObjectPoolManager.Spawn(GameObjectToInstantiate,destroyDelay);
            if (_newGameObject != null)
			{
                // Position, rotation, scale and colour are set before SetActive(true), so the
                // object becomes visible already in place.
                PositionObject(position);

                // we set its active state
                _newGameObject.SetActive(true);
            }           
        }
    }

    /// <summary>
    /// Positions the object 
    /// </summary>
    /// <param name="position"></param>
    protected virtual void PositionObject(Vector3 position)
    {
        _newGameObject.transform.position = GetPosition(position); 

        if (AlsoApplyRotation) { _newGameObject.transform.rotation = GetRotation(); }
        if (AlsoApplyScale) { _newGameObject.transform.localScale = GetScale(); }

        SetColor();
    }

    /// <summary>
    /// Determines and returns the position to spawn at
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    protected virtual Vector3 GetPosition(Vector3 position)
    {
        switch (PositionMode)
        {
            case PositionModes.FeedbackPosition:
                // FeedbackPosition uses this feedback's own transform and ignores the position
                // argument; only Script mode uses the argument.
                return this.transform.position + PositionOffset;
            case PositionModes.Transform:
                // Transform mode reads TargetTransform directly, so it must be assigned when this
                // mode is chosen.
                return TargetTransform.position + PositionOffset;
            case PositionModes.WorldPosition:
                return TargetPosition + PositionOffset;
            case PositionModes.Script:
                return position + PositionOffset;
        }
        // Reached only for an enum value outside the four modes; it falls back to the Script
        // behaviour.
        return position + PositionOffset;
    }

    /// <summary>
    /// Determines and returns the rotation to use
    /// </summary>
    /// <returns></returns>
    protected virtual Quaternion GetRotation()
    {
        switch (PositionMode)
        {
            case PositionModes.FeedbackPosition:
                return this.transform.rotation;
            case PositionModes.Transform:
                return TargetTransform.rotation;
            case PositionModes.WorldPosition:
                // WorldPosition has no source orientation, so the rotation is reset to identity.
                return Quaternion.identity;
            case PositionModes.Script:
                return this.transform.rotation;
        }
        return this.transform.rotation;
    }
    /// <summary>
    /// Determines and returns the scale to use
    /// </summary>
    /// <returns></returns>
    protected virtual Vector3 GetScale()
    {
        switch (PositionMode)
        {
            case PositionModes.FeedbackPosition:
                return this.transform.localScale;
            case PositionModes.Transform:
                // Only Transform mode copies scale from the target; every other mode copies this
                // feedback's own local scale.
                return TargetTransform.localScale;
            case PositionModes.WorldPosition:
                return this.transform.localScale;
            case PositionModes.Script:
                return this.transform.localScale;
        }
        return this.transform.localScale;
    }

    protected virtual void OnDisable()
	{
        // Dropping the reference on disable keeps a later call from touching an instance the pool
        // may have reclaimed.
        _newGameObject = null;
	}

    private void SetColor()
    {
        // Only objects carrying AutoChangeParticleColorFromMaterial are recoloured; others keep
        // their own colours.
        AutoChangeParticleColorFromMaterial changeColor = _newGameObject.GetComponent<AutoChangeParticleColorFromMaterial>();
        if(changeColor != null)
        {
            changeColor.targetRenderer = targetRenderer; 
            changeColor.Run();
        }
    }
}
