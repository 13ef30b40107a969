// Stand-in for Feel's MoreMountains.FeedbacksForThirdParty.MMCinemachineCameraShaker (shake state only).
using UnityEngine;

namespace MoreMountains.FeedbacksForThirdParty
{
	public class MMCinemachineCameraShaker : MonoBehaviour
	{
		public float Amplitude, Frequency;
		float _remaining;

		public void ShakeCamera(float duration, float amplitude, float frequency)
		{
			Amplitude = amplitude;
			Frequency = frequency;
			_remaining = duration;
		}

		void Update()
		{
			if (_remaining > 0 && (_remaining -= Time.deltaTime) <= 0)
			{
				Amplitude = Frequency = 0;
			}
		}
	}
}
