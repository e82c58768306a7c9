// Stand-in for the Unity engine (UnityEngine): Animation, AnimationState and AnimationClip (named clips with a length; no pose is changed)
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip : Object {
		public float length;
	}

	public class AnimationState {
		public string name;
		public float length;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;
		float startTime;

		public AnimationState this[string name] {
			get { AnimationState s; states.TryGetValue(name, out s); return s; }
		}

		public void AddClip(AnimationClip clip, string newName) {
			states[newName] = new AnimationState { name = newName, length = clip.length };
		}

		/** @brief Starts the named state; false when there is none. */
		public bool Play(string animation) {
			AnimationState s = this[animation];
			if (s == null) return false;
			playing = s;
			startTime = Time.time;
			return true;
		}

		public bool isPlaying { get { return playing != null && Time.time - startTime < playing.length; } }

		public void Stop() { playing = null; }
	}
}
