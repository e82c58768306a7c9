using System;
using System.Collections.Generic;
using UnityEngine;

// Builds what the GUI needs: a GUI camera, EvilGui with one skin per name and the test BMFont
// (tests/Data/Resources/TestGui), easings, gestures and game options.
static class GuiScene {
	static readonly string[] skinNames = { "Generic", "EvilGuiText", "EvilGuiButton", "ImageButton", "Window", "Window-Modal-BG",
		"EvilConsole", "EvilConsoleInputArea", "GAME_MenuButton", "GAME_Message_Text", "Dialog_Box", "Dialog_Label" };

	public static EvilGui Build() {
		MainSceneRun.Clear();
		Camera cam = new GameObject("GuiCamera").AddComponent<Camera>();
		cam.orthographic = true;
		GameObject go = new GameObject("EvilGui");
		go.SetActive(false);
		EvilGui gui = go.AddComponent<EvilGui>();
		gui.guiCamera = cam;
		gui.fonts = new List<EvilGuiFont> { new EvilGuiFont { fontName = "TestFont",
			fontDescriptionFile = (TextAsset)Resources.Load("TestGui/TestFont", typeof(TextAsset)), fontTexture = new Texture2D(128, 128) } };
		Transform skins = new GameObject("Skins").transform;
		skins.parent = go.transform;
		foreach (string name in skinNames) {
			EvilGuiSkin skin = new GameObject(name).AddComponent<EvilGuiSkin>();
			skin.transform.parent = skins;
			skin.normal = State();
			skin.hover = State();
			skin.clicked = State();
			skin.selected = State();
		}
		go.SetActive(true);
		new GameObject("Easings").AddComponent<EasingManager>();
		new GameObject("Gestures").AddComponent<GesturesTracker>();
		GameOptions options = new GameObject("Options").AddComponent<GameOptions>();
		options.menuAppearTime = 0.5f;
		options.menuAppearXDistance = 1;
		options.menuInterMenuDelay = 0.1f;
		GesturesTracker.flushGestures();
		return gui;
	}

	static EvilGuiSkinState State() {
		return new EvilGuiSkinState { textFont = "TestFont", textFontSize = 16, textColor = Color.white, backGroundColor = Color.white,
			backGroundTexture = new Texture2D(64, 64), backGroundBorderSize = 8,
			textMaterial = new Material((Shader)null), backGroundMaterial = new Material((Shader)null), imageMaterial = new Material((Shader)null) };
	}

	public static void Step(int frames, float dt = 0.1f) {
		for (int i = 0; i < frames; i++) Frames.Step(dt);
	}

	/** @brief Presses and releases the left button at a point (screen pixels, y up) and lets the GUI take both gestures. */
	public static void Click(float x, float y) {
		Input.SetMousePosition(new Vector3(x, y, 0));
		Input.SetMouseButton(0, true);
		Input.SetMouseButton(0, false);
		Step(4, 0.05f);
		Frames.Step(1);	// a second click within a second would be a double tap
	}

	public static void Click(EvilGuiComponent c) {
		Click(c.rx + c.rw / 2f, c.ry + c.rh / 2f);
	}

	/** @brief Presses the left button at one point, moves to another and releases it there, letting the GUI take the drag. */
	public static void Drag(float x0, float y0, float x1, float y1) {
		Input.SetMousePosition(new Vector3(x0, y0, 0));
		Input.SetMouseButton(0, true);
		Step(2, 0.05f);
		Input.SetMousePosition(new Vector3(x1, y1, 0));
		Step(2, 0.05f);
		Input.SetMouseButton(0, false);
		Step(3, 0.05f);
	}
}
