/*
 * The start: builds the main scene, then steps frames of a fixed length (30 a second) as the
 * commands read from stdin, one a line, ask: wait SECONDS, click X Y (screen pixels, y up),
 * key KEYCODE, type TEXT (\n is Enter), screen, quit. End of input or Application.Quit ends the run.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public const float FrameTime = 1f / 30f;

	public static void Main() {
		MainScene.Build();
		Frames.Step(FrameTime);
		string line;
		while (!Application.quitRequested && (line = System.Console.ReadLine()) != null && Do(line)) { }
	}

	/** @brief Runs one command; false for quit. */
	public static bool Do(string line) {
		string[] p = line.Trim().Split(' ', 2);
		string arg = p.Length > 1 ? p[1] : "";
		switch (p[0]) {
			case "wait":
				for (int n = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / FrameTime); n > 0 && !Application.quitRequested; n--)
					Frames.Step(FrameTime);
				break;
			case "click":
				string[] xy = arg.Split(' ');
				Input.SetMousePosition(new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f));
				Press(KeyCode.Mouse0);
				break;
			case "key":
				Press((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				break;
			case "type":
				Input.AddInputString(arg.Replace("\\n", "\n"));
				Frames.Step(FrameTime);
				break;
			case "screen":
				PrintScreen();
				break;
			case "quit":
				return false;
			case "":
				break;
			default:
				System.Console.WriteLine("unknown command: " + p[0]);
				break;
		}
		return true;
	}

	/** @brief Down on one frame, up on the next. */
	static void Press(KeyCode key) {
		Input.SetKey(key, true);
		Frames.Step(FrameTime);
		Input.SetKey(key, false);
		Frames.Step(FrameTime);
	}

	/** @brief Every GUI component on screen (rect from the bottom left, text of labels), then what OnGUI drew. */
	static void PrintScreen() {
		Rect view = new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
		foreach (EvilGuiComponent c in UnityEngine.Object.FindObjectsOfType<EvilGuiComponent>()) {
			if (!c.ready || !view.Overlaps(new Rect(c.rx, c.ry, c.rw, c.rh))) continue;
			EvilGuiLabel label = c as EvilGuiLabel;
			System.Console.WriteLine("gui " + c.guiID + "." + c.name + " " + c.GetType().Name + " (" + c.rx + ", " + c.ry + ", " + c.rw + ", " + c.rh + ")"
				+ (label != null ? " \"" + (label.text ?? "").Replace("\n", "\\n") + "\"" : ""));
		}
		foreach (GUI.Drawn d in GUI.drawn) System.Console.WriteLine("ongui " + d);
		System.Console.WriteLine("end of screen");
	}
}
