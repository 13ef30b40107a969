// Stand-in for URP's UnityEngine.Rendering.Universal camera data (state only).
namespace UnityEngine.Rendering.Universal
{
	public class UniversalAdditionalCameraData : MonoBehaviour
	{
		public bool requiresDepthTexture;
	}

	public static class CameraExtensions
	{
		public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera)
		{
			UniversalAdditionalCameraData d = camera.GetComponent<UniversalAdditionalCameraData>();
			return d ? d : camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
		}
	}
}
