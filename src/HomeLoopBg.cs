/*
 * Moves the object up 50 units a second and, once local y reaches 843.5, snaps it back to y -844.5
 * at its starting x with z zeroed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeLoopBg : MonoBehaviour
{
    private float _speed = 50;

    private float _initialX;

    private void Start()
    {
        _initialX = transform.localPosition.x;
    }

    private void Update()
    {
        transform.Translate(Vector3.up * (Time.deltaTime * _speed), Space.World);
        if (transform.localPosition.y >= 843.5)
        {
            transform.localPosition = new Vector3(_initialX, -844.5f , 0);
        }
    }
}
