/*
 * Pulses the alpha of this object's Image between min and max while keeping its RGB. It uses
 * |sin(freq·π·t)| on unscaled time, so it also runs while time is scaled to zero; with freq 1.5
 * one pulse lasts about 0.67 s.
 */
using UnityEngine;
using UnityEngine.UI;

//UI正弦透明度
public class UI_OscImageAlpha : MonoBehaviour
{
    public float min;                            //透明度范围的最小值
    public float freq = 1.5f;             //频率
    public float max = 0.5f;              //透明度范围的最大值
    Image img;
    Color color;
    void Awake()
    {
        img = gameObject.GetComponent<Image>();
    }
    void Update()
    {
        color = img.color;
        float alpha = min + (max - min) * Mathf.Abs(Mathf.Sin(freq * Time.unscaledTime * Mathf.PI));
        img.color = new Color(color.r, color.g, color.b, alpha);
    }

}
