/*
 * Scrolls the main texture of this object's renderer. The offset is game time × speed × 0.1, so
 * the default 0.5 moves 0.05 UV per second on each axis.
 */
using UnityEngine;

public class TextureScroll : MonoBehaviour
{
    public float scrollSpeedX = 0.5f;
    public float scrollSpeedY = 0.5f;

    public Renderer rend;

    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        var offsetX = Time.time * scrollSpeedX * 0.1f;
        var offsetY = Time.time * scrollSpeedY * 0.1f;

        // Reading material gives this renderer its own material instance.
        rend.material.SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
    }
}
