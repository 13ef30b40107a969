using System;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Serialization;

namespace MoreMountains.Feedbacks
{
    /// <summary>
    /// Feel feedback that spawns the object from the TDS pool, not by Instantiate, and can tint it
    /// from a renderer material.
    /// </summary>
    [AddComponentMenu("")]
    [FeedbackPath("TDS/ObjectPoolManager Spawn")]
    [FeedbackHelp("实例化指定Object, 延迟后销毁")]
    public class MMF_TDSObjectPoolManagerSpawn : MMF_Feedback
    {

        public enum PositionModes
        {
            FeedbackPosition,
            Transform,
            WorldPosition,
            Script
        }

        [Header("Instantiate Object")]
        /// the object to instantiate
        [Tooltip("the object to instantiate")]
        [FormerlySerializedAs("VfxToInstantiate")]
        public UnityEngine.GameObject GameObjectToInstantiate;

        [Header("Position")]
        /// the chosen way to position the object
        [Tooltip("the chosen way to position the object")]
        public PositionModes PositionMode;
        /// the transform at which to instantiate the object
        [Tooltip("the transform at which to instantiate the object")]
        [MMFEnumCondition("PositionMode", (int)PositionModes.Transform)]
        public UnityEngine.Transform TargetTransform;
        /// the transform at which to instantiate the object
        [Tooltip("the transform at which to instantiate the object")]
        [MMFEnumCondition("PositionMode", (int)PositionModes.WorldPosition)]
        public UnityEngine.Vector3 TargetPosition;
        /// the position offset at which to instantiate the object
        [Tooltip("the position offset at which to instantiate the object")]
        public UnityEngine.Vector3 PositionOffset;
        /// the chosen way to position the object
        [Tooltip("the chosen way to position the object")]
        public bool AlsoApplyRotation = true;
        /// the chosen way to position the object
        [Tooltip("the chosen way to position the object")]
        public bool AlsoApplyScale = true;
        /// <summary>
        /// Material source handed to AutoChangeParticleColorFromMaterial on the spawned object.
        /// </summary>
        [Tooltip("材质选取对象")]
        public Renderer targetRenderer;


        [Header("Object Pool")]
        /// the initial and planned size of this object pool
        [Tooltip("the initial and planned size of this object pool")]
        public int ObjectPoolSize = 5;

        [Header("Destroy")]
        /// automatically destroys the instantiated object after a certain time
        [Tooltip("是否销毁")]
        public bool AutoDestroy = true;
        /// the time (in seconds) after which to destroy the instance
        [Tooltip("延迟多少秒后销毁")]
        [MMCondition("AutoDestroy")]
        public float DestroyDelaySec = 1f;
        protected GameObject _newGameObject;

        public override float FeedbackDuration
        {
            // Duration equals the lifetime given to the spawned object, scaled by the feedback
            // time multiplier.
            get { return ApplyTimeMultiplier(DestroyDelaySec); }
            set { DestroyDelaySec = value; }
        }

        /// <summary>
        /// On init we initialize our object
        /// </summary>
        /// <param name="owner"></param>
        protected override void CustomInitialization(MMF_Player owner)
        {
            base.CustomInitialization(owner);
            if (Active && (GameObjectToInstantiate != null))
            {
                // Prewarms the pool so the first play does not allocate.
                ObjectPoolManager.New(GameObjectToInstantiate, ObjectPoolSize);
            }
        }

        /// <summary>
        /// On Play we spawn our object if needed
        /// </summary>
        /// <param name="position"></param>
        /// <param name="feedbacksIntensity"></param>
        protected override void CustomPlayFeedback(UnityEngine.Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (Active && (GameObjectToInstantiate != null))
            {
                //计算存活时间
                float liveTime = -1;
                if (AutoDestroy && DestroyDelaySec > 0)
                {
                    liveTime = ApplyTimeMultiplier(DestroyDelaySec);
                }
                _newGameObject = ObjectPoolManager.Spawn(GameObjectToInstantiate, liveTime);
                if (_newGameObject != null)
                {
                    // Positioned before activation so OnEnable handlers on the spawned object see
                    // the final transform and color.
                    PositionObject(position);
                    _newGameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Positions the object
        /// </summary>
        /// <param name="position"></param>
        protected virtual void PositionObject(UnityEngine.Vector3 position)
        {
            _newGameObject.transform.position = GetPosition(position);
            if (AlsoApplyRotation)
            {
                _newGameObject.transform.rotation = GetRotation();
            }
            if (AlsoApplyScale)
            {
                _newGameObject.transform.localScale = GetScale();
            }

            //材质颜色
            SetColor();
        }

        /// <summary>
        /// Returns the position at which to place the object
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        protected virtual UnityEngine.Vector3 GetPosition(UnityEngine.Vector3 position)
        {
            switch (PositionMode)
            {
                case PositionModes.FeedbackPosition:
                    return this.Owner.transform.position + PositionOffset;
                case PositionModes.Transform:
                    // Transform mode needs TargetTransform assigned, or this throws.
                    return TargetTransform.position + PositionOffset;
                case PositionModes.WorldPosition:
                    return TargetPosition + PositionOffset;
                case PositionModes.Script:
                    return position + PositionOffset;
            }
            return position + PositionOffset;
        }

        /// <summary>
        /// Returns the rotation to use for placement
        /// </summary>
        /// <returns></returns>
        protected virtual Quaternion GetRotation()
        {
            switch (PositionMode)
            {
                case PositionModes.FeedbackPosition:
                    return Owner.transform.rotation;
                case PositionModes.Transform:
                    return TargetTransform.rotation;
                case PositionModes.WorldPosition:
                    // World position mode has no source rotation, so identity is used.
                    return Quaternion.identity;
                case PositionModes.Script:
                    return Owner.transform.rotation;
            }
            return Owner.transform.rotation;
        }

        /// <summary>
        /// Returns the scale to use
        /// </summary>
        /// <returns></returns>
        protected virtual UnityEngine.Vector3 GetScale()
        {
            switch (PositionMode)
            {
                case PositionModes.FeedbackPosition:
                    return Owner.transform.localScale;
                case PositionModes.Transform:
                    return TargetTransform.localScale;
                case PositionModes.WorldPosition:
                    return Owner.transform.localScale;
                case PositionModes.Script:
                    return Owner.transform.localScale;
            }
            return Owner.transform.localScale;
        }

        /// <summary>
        /// 离开时
        /// </summary>
        protected virtual void OnDisable()
        {
            _newGameObject = null;
        }

        private void SetColor()
        {
            // The renderer is set and Run is called again because its OnEnable may already have
            // run with an older renderer.
            AutoChangeParticleColorFromMaterial changeColor = _newGameObject.GetComponent<AutoChangeParticleColorFromMaterial>();
            if (changeColor != null)
            {
                changeColor.targetRenderer = this.targetRenderer;
                changeColor.Run();
            }
        }

    }
}
