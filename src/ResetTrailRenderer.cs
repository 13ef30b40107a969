/*
 * Clears the required TrailRenderer each time the object is enabled, so the trail does not start
 * from where the object last was.
 */
using UnityEngine;

[RequireComponent(typeof(TrailRenderer))]
public class ResetTrailRenderer : MonoBehaviour
{
    private TrailRenderer _trailRenderer;

    private void Awake()
    {
        _trailRenderer = GetComponent<TrailRenderer>();
    }

    private void OnEnable()
    {
        if(_trailRenderer)
        {
            _trailRenderer.Clear();
        }
    }
}
