// Stand-in for the Unity engine (UnityEngine): Gizmos (editor drawing; draws nothing here)
namespace UnityEngine {
	public class Gizmos {
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}
}
