/*
 * Moves the object left at speed units a second; once local x reaches leftMin it jumps to x
 * resetPos, with y and z zeroed.
 */
using UnityEngine;

public class LeftLoopBg : MonoBehaviour
{
    public float speed = 50;

    public float leftMin;
    
    public float resetPos;
    
    private void Update()
    {
        transform.Translate(Vector3.left * (Time.deltaTime * speed), Space.World);
        if (transform.localPosition.x <= leftMin)
        {
            transform.localPosition = new Vector3(resetPos , 0 , 0);
        }
    }
}
