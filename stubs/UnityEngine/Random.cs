// Stand-in for the Unity engine (UnityEngine): Random
namespace UnityEngine {
	public static class Random {
		static int s_seed = System.Environment.TickCount;
		static System.Random s_rng = new System.Random(s_seed);

		/** @brief 0..1, both ends included. */
		public static float value { get { return s_rng.Next(0x1000001) / (float)0x1000000; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		/** @brief min included, max excluded; min when max <= min. */
		public static int Range(int min, int max) { return max > min ? min + s_rng.Next(max - min) : min; }
	}
}
