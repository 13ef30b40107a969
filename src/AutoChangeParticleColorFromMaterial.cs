/*
 * Copies a named color property from one renderer's material into the particle renderer's
 * _BaseColor on enable or whenever Run is called, but only when both renderers are set.
 */
using UnityEngine;

public class AutoChangeParticleColorFromMaterial : MonoBehaviour
{
    public Renderer targetRenderer;
    public string materialProperty;

    public Renderer particleRender;

    void OnEnable()
    {
        Run();
    }

    public void Run()
    {
        if (targetRenderer != null && particleRender != null)
        {
            Color color = targetRenderer.material.GetColor(materialProperty);

            particleRender.material.SetColor("_BaseColor", color);
        }
    }
}
