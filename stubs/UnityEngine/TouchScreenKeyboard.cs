// Stand-in for the Unity engine (UnityEngine): TouchScreenKeyboard, a holder; this machine shows no on-screen keyboard, so it is never active
namespace UnityEngine {
	public enum TouchScreenKeyboardType { Default = 0 }

	public class TouchScreenKeyboard {
		public string text;
		public bool active;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert) {
			return new TouchScreenKeyboard { text = text };
		}
	}
}
