// Stand-in for the Unity engine (UnityEngine): Time, advanced by Frames.Step
namespace UnityEngine {
	public static class Time {
		static float _deltaTime;
		internal static bool inFixedStep;

		public static float time { get; private set; }
		/** @brief The step's time; fixedDeltaTime inside FixedUpdate. */
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : _deltaTime; } }
		public static float smoothDeltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		/** @brief The sum of the steps, so runs repeat exactly. */
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float step) {
			frameCount++;
			_deltaTime = step;
			smoothDeltaTime = frameCount == 1 ? _deltaTime : smoothDeltaTime + (_deltaTime - smoothDeltaTime) * 0.2f;
			time += _deltaTime;
			realtimeSinceStartup += step;
		}

		internal static void Reset() {
			time = _deltaTime = smoothDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}
}
