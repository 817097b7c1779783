// Stands in for the Unity engine: AudioSource (no sound; it logs what it plays).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool _playing;

		public bool isPlaying { get { return _playing; } }

		// Without a clip length a clip plays until stopped.
		public void Play() {
			_playing = clip != null;
			Debug.Log("AudioSource: play " + _name(clip) + (loop ? " (loop)" : "") + " volume " + volume);
		}

		public void PlayOneShot(AudioClip once) {
			Debug.Log("AudioSource: play once " + _name(once) + " volume " + volume);
		}

		public void Stop() {
			if (_playing) Debug.Log("AudioSource: stop " + _name(clip));
			_playing = false;
		}

		static string _name(AudioClip c) { return c != null ? c.name : "nothing"; }
	}
}
