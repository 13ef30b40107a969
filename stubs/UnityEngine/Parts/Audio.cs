// Stand-in for Unity's AudioSource and AudioClip (state only; nothing is heard).
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip clip) { }

		void OnDisable() => isPlaying = false;
	}
}
