/*
 * Makes the main camera render a depth texture by setting the flag on its URP camera data as soon
 * as this component wakes.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class AutoActivateDepthTexture : MonoBehaviour
{
    private void Awake()
    {
        Camera taget_cam = Camera.main;
        UniversalAdditionalCameraData t_cam_data = taget_cam.GetUniversalAdditionalCameraData();

        //打开深度缓存  
        t_cam_data.requiresDepthTexture = true;

    }
}
