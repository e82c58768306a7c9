// Stand-in for the Unity engine (UnityEngine): Animation and AnimationState (named states; none is added here, so no pose is changed)
using System.Collections.Generic;

namespace UnityEngine {

	public class AnimationState {
		public float length;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get { AnimationState s; states.TryGetValue(name, out s); return s; }
		}

		/** @brief Starts the named state; false when there is none. */
		public bool Play(string animation) {
			AnimationState s = this[animation];
			if (s == null) return false;
			return true;
		}
	}
}
