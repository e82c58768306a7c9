// Stand-in for the Unity engine (UnityEngine): GUIStyle, GUIStyleState and GUISkin (the looks of GUI controls)
namespace UnityEngine {
	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other) {
			normal = new GUIStyleState { textColor = other.normal.textColor };
			fontSize = other.fontSize;
		}
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle { normal = new GUIStyleState { textColor = Color.white } };
		public GUIStyle button = new GUIStyle { normal = new GUIStyleState { textColor = Color.white } };
		public GUIStyle toggle = new GUIStyle { normal = new GUIStyleState { textColor = Color.white } };
		public GUIStyle textField = new GUIStyle { normal = new GUIStyleState { textColor = Color.white } };
	}
}
