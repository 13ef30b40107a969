/*
 * Shows an averaged frame rate in the attached Text. Each frame adds timeScale divided by
 * deltaTime; once a second the sum divided by the frame count is printed with two decimals and the
 * counters reset.
 */
using UnityEngine;

namespace BridaRa {

	[RequireComponent(typeof(UnityEngine.UI.Text))]
	public class FPSCounter : MonoBehaviour {
		private                  UnityEngine.UI.Text _uiText;
		private       const      float UpdateInterval = 1f;
		private                  float _accum;
		private                  int   _frames;
		private                  float _timeLeft;

		private void Start () {
			_uiText			 = GetComponent<UnityEngine.UI.Text>();
			_timeLeft		 = UpdateInterval;
		}

		private void Update () {
			_timeLeft -= Time.deltaTime;
			// At timeScale 0 a frame adds nothing but is still counted.
			_accum	  += Time.timeScale / Time.deltaTime;
			++_frames;

			if ( _timeLeft > 0.0 ) {
				return;
			}
			float fps = _accum / _frames;
			_uiText.text = System.String.Format( "{0:F2}FPS", fps );

			_timeLeft = UpdateInterval;
			_accum	  = 0.0F;
			_frames	  = 0;
		}
	}
}
