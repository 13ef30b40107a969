/*
 * Keeps a Cinemachine target group in step with tagged transforms, fading each member's weight in
 * and out instead of switching it at once. The static entry points forward to the last instance
 * that woke and do nothing if none has. A new member joins at weight 0, and a coroutine lerps it
 * to the tag's weight. If the tag asks for it, a second coroutine later fades the member back to 0
 * and removes it. Removing a member replaces it with a temporary object at its last position,
 * which fades to 0 and is then destroyed, so the framing eases out rather than jumping.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cinemachine;
using TDSTK;

public class CameraFocus : MonoBehaviour
{

    public CinemachineTargetGroup targetGroup;
    /// <summary>
    /// Only one focus is tracked at a time, and a later Awake replaces the earlier instance.
    /// </summary>
    private static CameraFocus _instance;
    private delegate void RemoveCallback();
    [SerializeField]
    private float moveSpeed = 1f;

    private void Awake()
    {
        _instance = this;
    }

    public static void AddTransformTag(TransformTag transformTag)
    {
        if (!_instance)
        {
            return;
        }
        _instance.DoAddTransform(transformTag);
    }




    public static void RemoveTransform(Transform currentTransform)
    {
        if (!_instance)
        {
            return;
        }
        _instance.DoRemoveTransform(currentTransform);
    }
    private void DoAddTransform(TransformTag transformTag)
    {
        // Joining at weight 0 lets SmoothTransform raise the weight from nothing, while the radius
        // takes effect at once.
        targetGroup.AddMember(transformTag.transform, 0, transformTag.radius);
        StartCoroutine(SmoothTransform(transformTag.transform, transformTag.weight));
        if (transformTag.autoDestroy)
        {
            StartCoroutine(DelayRemoveTransform(transformTag.transform, transformTag.removeDelay));
        }


    }


    private void DoRemoveTransform(Transform currentTransform)
    {
        int targetIndex = targetGroup.FindMember(currentTransform);
        // FindMember returns -1 for a transform not in the group, which has nothing to remove.
        if (targetIndex == -1)
        {
            return;
        }
        float tmpWeight = targetGroup.m_Targets[targetIndex].weight;
        targetGroup.RemoveMember(currentTransform);
        // The temporary object keeps the removed member's position and weight, so the group can
        // ease out even if the real object is being disabled or destroyed.
        GameObject temp = new GameObject();
        temp.name = "TempTransform";
        Transform tempTransform = temp.transform;
        tempTransform.position = currentTransform.position;
        targetGroup.AddMember(tempTransform, tmpWeight, 0);
        StartCoroutine(SmoothTransform(tempTransform, 0, () =>
        {
            targetGroup.RemoveMember(tempTransform);
            Destroy(tempTransform.gameObject);
        }));

    }

    private IEnumerator SmoothTransform(Transform currentTransform, float targetWeight, RemoveCallback call = null)
    {
        // The start weight is read once, so t runs from 0 at the current weight to 1 at the
        // target; a member already removed has none, and the loop below stops at once.
        int startIndex = targetGroup.FindMember(currentTransform);
        float startWeight = startIndex == -1 ? 0 : targetGroup.m_Targets[startIndex].weight;
        float t = 0;
        float TOLERANCE = 0.1f;
        while (true)
        {
            // moveSpeed scales progress per second, so at 1 t reaches 1 after about one second;
            // Lerp clamps any t beyond 1.
            t += Time.deltaTime * moveSpeed;
            int index = targetGroup.FindMember(currentTransform);
            if (index == -1)
            {
                break;
            }
            targetGroup.m_Targets[index].weight = Mathf.Lerp(startWeight, targetWeight, t);

            // The loop stops within 0.1 of the target, so the last weight written can differ from
            // the target by up to 0.1 before the callback runs.
            if (Math.Abs(targetGroup.m_Targets[index].weight - targetWeight) < TOLERANCE)
            {
                break;
            }
            yield return null;
        }
        // The callback also runs when the member vanished mid-fade, so removal and destruction
        // still happen.
        if (call != null)
        {
            call();
        }
    }

    /// <summary>
    /// Waits removeDelay seconds of scaled time, then fades the member to 0 and removes it from the
    /// group.
    /// </summary>
    private IEnumerator DelayRemoveTransform(Transform currentTransform, float removeDelay)
    {

        yield return new WaitForSeconds(removeDelay);
        StartCoroutine(SmoothTransform(currentTransform, 0, () =>
        {
            targetGroup.RemoveMember(currentTransform);
        }));
    }
}
