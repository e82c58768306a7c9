// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource and AudioRolloffMode (no sound is made; play state follows time)
namespace UnityEngine {
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

	public class AudioClip : Object {
		/** @brief Seconds; set by whoever makes the clip from a sound file. */
		public float length { get; set; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float pan;
		public float panLevel = 1f;
		public float dopplerLevel = 1f;
		public bool loop;
		public int priority = 128;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		bool playing;
		float startTime;

		/** @brief True from Play until Stop, or until a non-looping clip's length has passed. */
		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length); } }

		public void Play() {
			playing = clip != null;
			startTime = Time.time;
		}

		public void Stop() { playing = false; }
	}
}
