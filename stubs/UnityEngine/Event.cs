// Stand-in for the Unity engine (UnityEngine): Event and EventType, the input event an OnGUI call sees
using System;

namespace UnityEngine {
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7 }

	public class Event {
		public EventType type;
		public KeyCode keyCode;

		/** @brief This frame's event (GUI.BeginFrame sets it). */
		public static Event current;

		// one event a frame: a key that went down, else one that came up, else a left click press or release, else Repaint
		internal static Event FromInput() {
			Event e = new Event { type = EventType.Repaint };
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode))) {
				if (k == KeyCode.None || k >= KeyCode.Mouse0) continue;
				if (Input.GetKeyDown(k)) {
					e.type = EventType.KeyDown;
					e.keyCode = k;
					return e;
				}
				if (Input.GetKeyUp(k) && e.type != EventType.KeyUp) {
					e.type = EventType.KeyUp;
					e.keyCode = k;
				}
			}
			if (e.type == EventType.KeyUp) return e;
			if (Input.GetMouseButtonDown(0)) e.type = EventType.MouseDown;
			else if (Input.GetMouseButtonUp(0)) e.type = EventType.MouseUp;
			return e;
		}
	}
}
