// Stand-in for the Unity engine (UnityEngine): GUIText and TextMesh (text holders; nothing is drawn)
namespace UnityEngine {
	public class GUIText : Behaviour {
		public string text = "";
	}

	public class TextMesh : Component {
	}
}
