// Stand-in for the Unity engine (UnityEngine): AnimationCurve, the type of a field nothing reads
using System;

namespace UnityEngine {
	[Serializable]
	public class AnimationCurve {
	}
}
