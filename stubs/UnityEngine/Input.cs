// Stand-in for the Unity engine (UnityEngine): Input, fed by the start or a test and latched by Frames.Step
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3, Canceled = 4 }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static List<KeyValuePair<KeyCode, bool>> changes = new List<KeyValuePair<KeyCode, bool>>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string typed = "";

		public static Vector3 mousePosition { get; private set; }
		/** @brief What was typed during the last step. */
		public static string inputString { get; private set; } = "";
		/** @brief The touches of this frame, set by the caller. */
		public static Touch[] touches = new Touch[0];

		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		/** @brief Press (true) or release a key; each change shows on one Step, in order. */
		public static void SetKey(KeyCode key, bool pressed) { changes.Add(new KeyValuePair<KeyCode, bool>(key, pressed)); }
		public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
		public static void AddInputString(string text) { typed += text; }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void Latch() {
			down.Clear();
			up.Clear();
			List<KeyValuePair<KeyCode, bool>> later = new List<KeyValuePair<KeyCode, bool>>();
			HashSet<KeyCode> changed = new HashSet<KeyCode>();
			foreach (KeyValuePair<KeyCode, bool> c in changes) {
				if (changed.Contains(c.Key)) { later.Add(c); continue; }
				if (c.Value && held.Add(c.Key)) down.Add(c.Key);
				else if (!c.Value && held.Remove(c.Key)) up.Add(c.Key);
				else continue;
				changed.Add(c.Key);
			}
			changes = later;
			inputString = typed;
			typed = "";
		}

		internal static void Reset() {
			held.Clear();
			down.Clear();
			up.Clear();
			changes.Clear();
			axes.Clear();
			typed = inputString = "";
			mousePosition = Vector3.zero;
			touches = new Touch[0];
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
		/** @brief The value set with SetAxis; 0 for an axis never set. */
		public static float GetAxis(string axisName) {
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}
		/** @brief No joystick is attached to the stand-in. */
		public static string[] GetJoystickNames() { return new string[0]; }
	}
}
