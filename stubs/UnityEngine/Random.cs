// Stand-in for the Unity engine (UnityEngine): Random
namespace UnityEngine {
	public static class Random {
		static int s_seed = System.Environment.TickCount;
		static System.Random s_rng = new System.Random(s_seed);

		public static int seed { get { return s_seed; } set { s_seed = value; s_rng = new System.Random(value); } }

		/** @brief 0..1, both ends included. */
		public static float value { get { return s_rng.Next(0x1000001) / (float)0x1000000; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		/** @brief min included, max excluded; min when max <= min. */
		public static int Range(int min, int max) { return max > min ? min + s_rng.Next(max - min) : min; }

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
				return v;
			}
		}
		public static Vector2 insideUnitCircle {
			get {
				Vector2 v;
				do { v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
				return v;
			}
		}
		public static Vector3 onUnitSphere {
			get {
				Vector3 v;
				do { v = insideUnitSphere; } while (v.sqrMagnitude < 1e-6f);
				return v.normalized;
			}
		}
	}
}
