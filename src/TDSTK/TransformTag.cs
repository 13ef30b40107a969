/*
 * Marks an object for the camera focus group and carries its radius, weight and optional timed
 * removal. When the flags are set, it joins the group on enable and leaves it on disable through
 * CameraFocus's static calls.
 */
using UnityEngine;


namespace TDSTK
{
    public class TransformTag : MonoBehaviour
    {
        [Header("半径范围")]
        public float radius = 0;
        public bool autoDestroy = false;
        [SerializeField]
        [Header("是否自动添加")]
        private bool autoAddOnEnable = false;
        [SerializeField]
        [Header("是否自动移除")]
        private bool autoRemoveOnDisable = false;

        [Header("聚焦权重")]
        public float weight = 1;

        public float removeDelay = 1.5f;


        private void OnEnable()
        {
            if (autoAddOnEnable)
            {
                CameraFocus.AddTransformTag(this);
            }
        }

        private void OnDisable()
        {
            if (autoRemoveOnDisable)
            {
                CameraFocus.RemoveTransform(transform);
            }
        }
    }
}
