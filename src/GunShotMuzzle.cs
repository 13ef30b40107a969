/*
 * Makes the LineRenderer on this object blink: each time the object is enabled, a coroutine flips
 * the renderer's enabled state every blinkDuration seconds.
 */
using System.Collections;
using UnityEngine;

public class GunShotMuzzle : MonoBehaviour
{
    private LineRenderer _renderer;
    public float blinkDuration = 0.02f;

    void Awake()
    {
        _renderer = gameObject.GetComponent<LineRenderer>();
    }

    void OnEnable()
    {
        if (_renderer != null)
        {
            StartCoroutine(DisableRenderer());
        }
    }

    IEnumerator DisableRenderer()
    {
        while (true)
        {
            yield return new WaitForSeconds(blinkDuration);
            _renderer.enabled = !_renderer.enabled;
        }
    }
}
