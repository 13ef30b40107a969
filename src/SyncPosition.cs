/*
 * Follows the target's x and y after each frame's updates, keeping the z this object had when it
 * was enabled.
 */
using UnityEngine;

public class SyncPosition : MonoBehaviour
{
    public GameObject target;
    float _z;
    void OnEnable()
    {
        _z = transform.position.z;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (target)
        {
            Vector3 targetPosition = target.transform.position;
            transform.position = new Vector3(targetPosition.x, targetPosition.y, _z);
        }
    }
}
