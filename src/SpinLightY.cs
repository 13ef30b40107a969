using UnityEngine;

/**
 * 让对象进行自我的旋转动画
 */
public class SpinLightY : MonoBehaviour
{
    // 旋转的速度
    public float speed = 30;

    // Update is called once per frame
    private void Update()
    {
        // Spins about the local y axis at speed degrees per second.
        transform.Rotate(Vector3.down * (speed * Time.deltaTime), Space.Self);
    }
}
