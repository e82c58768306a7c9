// Stand-in for the Unity engine (UnityEngine): GUI, immediate-mode controls for OnGUI code (recorded, clicked by the mouse)
using System.Collections.Generic;

namespace UnityEngine {
	public class GUI {
		public delegate void WindowFunction(int id);

		/** @brief One thing an OnGUI call drew this frame, in screen GUI coordinates (y down from the top). */
		public struct Drawn {
			public string kind;
			public Rect rect;
			public string text;
			public override string ToString() { return kind + " (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") " + text; }
		}

		/** @brief What was drawn since the frame's BeginFrame, for the host to print. */
		public static readonly List<Drawn> drawn = new List<Drawn>();

		public static GUISkin skin = new GUISkin();

		internal static Vector2 origin;			// top-left of the current window
		internal static int windowId = -1;
		internal static Rect windowRect;
		internal static int nextControl, focusedControl = -1;
		static int draggedWindow = -1;
		static Vector2 lastMouse, mouseDelta;

		/** @brief Called by the frame loop before the OnGUI calls of a frame. */
		public static void BeginFrame() {
			drawn.Clear();
			origin = Vector2.zero;
			windowId = -1;
			nextControl = 0;
			mouseDelta = Mouse() - lastMouse;
			lastMouse = Mouse();
			GUILayout.Reset();
			Event.current = Event.FromInput();
		}

		internal static Vector2 Mouse() {
			Vector3 m = Input.mousePosition;
			return new Vector2(m.x, Screen.height - m.y);
		}

		internal static void Record(string kind, Rect rect, string text) {
			drawn.Add(new Drawn { kind = kind, rect = rect, text = text });
		}

		// true on the frame the left button is released over the rect
		internal static bool Clicked(Rect rect) {
			return Input.GetMouseButtonUp(0) && rect.Contains(Mouse());
		}

		static Rect ToScreen(Rect r) { return new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height); }

		public static void Label(Rect position, string text) {
			Record("Label", ToScreen(position), text);
		}

		public static bool Button(Rect position, string text) {
			Rect r = ToScreen(position);
			Record("Button", r, text);
			return Clicked(r);
		}

		/** @brief Inside a window function: the window follows the mouse while the left button, pressed in it, is held. */
		public static void DragWindow() {
			if (!Input.GetMouseButton(0)) { draggedWindow = -1; return; }
			if (Input.GetMouseButtonDown(0)) {
				if (windowRect.Contains(Mouse())) draggedWindow = windowId;
				return;
			}
			if (draggedWindow == windowId) {
				windowRect.x += mouseDelta.x;
				windowRect.y += mouseDelta.y;
			}
		}
	}
}
