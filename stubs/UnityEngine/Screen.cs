// Stand-in for the Unity engine (UnityEngine): Screen, a settable window size (1024x768 by default)
namespace UnityEngine {
	public static class Screen {
		public static int width = 1024;
		public static int height = 768;

		internal static void Reset() {
			width = 1024;
			height = 768;
		}
	}
}
