/*
 * The main scene built in code: the objects that the engine's main scene holds, each made inactive,
 * its fields set, then activated, so that Awake finds them set. The game starts at the next frame,
 * when ActiveGameManager.Start runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build adds every object in the order of its calls, and each Add activates its object at once, so
/// each Awake runs in that same order. ActiveGameManager is added last, so its Awake runs after
/// every other object here has been set.
/// </summary>
public static class MainScene {
	/** @brief Every skin name that the code asks EvilGui for. */
	static readonly string[] skinNames = { "Generic", "EvilGuiButton", "EvilGuiText", "ImageButton", "Window",
		"Window-Modal-BG", "EvilConsole", "EvilConsoleInputArea", "GAME_MenuButton", "GAME_Message_Text", "GAME_Scores",
		"Dialog_Box", "Dialog_Label", "Store_BodyPanelShadow", "Store_Button_buy", "Store_Button_info",
		"Store_CharacterName", "Store_ProdDesc", "Store_ProductName", "Store_ProductPanel" };

	/** @brief Makes an inactive object with a T, lets set fill its fields, then activates it (Awake). */
	static T Add<T>(string name, Action<T> set) where T : Component {
		GameObject go = new GameObject(name);
		// Without this, AddComponent on an active object would run Awake at once, before set has
		// filled any field.
		go.SetActive(false);
		T c = go.AddComponent<T>();
		set(c);
		// If set throws, this line is never reached, so the object stays inactive and the
		// exception leaves Add.
		go.SetActive(true);
		return c;
	}

	static Camera MakeCamera(string name, Vector3 position, Quaternion rotation, float size) {
		return Add<Camera>(name, cam => {
			// Both cameras are orthographic, and size is half the view's height in world units: 7
			// for the main camera and 100.1 for the GUI camera.
			cam.orthographic = true;
			cam.orthographicSize = size;
			cam.transform.position = position;
			cam.transform.rotation = rotation;
		});
	}

	public static void Build() {
		// Its position of (0, 0, -50) is the same as the cameraStartingPosition that GameOptions
		// receives below.
		Camera main = MakeCamera("Main Camera", new Vector3(0, 0, -50), Quaternion.identity, 7f);
		// This tag is what lets Camera.main find this camera.
		main.gameObject.tag = "MainCamera";
		// the GUI builds its meshes on the XZ plane: its camera looks down, screen up being world z
		Camera guiCam = MakeCamera("GuiCamera", new Vector3(0, 1000, 0), Quaternion.Euler(90, 0, 0), 100.1f);
		// Cameras draw in order of depth, so this one draws after any camera of lower depth.
		guiCam.depth = 1;
		// The GUI camera renders only objects on the EvilGui layer.
		guiCam.cullingMask = 1 << LayerMask.NameToLayer("EvilGui");

		Add<GameOptions>("GameOptions", o => {
			o.defaultPoolerSize = 5;
			o.defaultPoolerIncrement = 2;
			o.targetFPS = 30;
			o.gameStartupScriptsFolder = "Lua/Startup";
			o.rpgStartupScriptsFolder = "Lua/Rules";
			o.scriptsFolersToPreload = new string[] { "Lua/Localization" };
			o.gameLanguage = SystemLanguage.Italian;
			o.fallbackLanguage = SystemLanguage.Italian;
			o.menuAppearTime = 0.5f;
			o.menuAppearXDistance = 1f;
			o.menuInterMenuDelay = 0.1f;
			o.pointCountTime = 1f;
			o.gameUnitsPath = "Units/";
			o.scoreSpeed = 10;
			o.sustainabilitySpeed = 1;
			o.scoreToMoneyRatio = 0.1f;
			o.wantedDistance = 10f;
			o.stiffness = 5f;
			o.height = 5f;
			o.lookAtHeightOffset = 1f;
			o.cameraStartingPosition = new Vector3(0, 0, -50);
			o.facebook_URL = "https://www.facebook.com/";
			o.twitter_URL = "https://twitter.com/";
			o.youtube_URL = "https://www.youtube.com/";
			o.viva_URL = "https://www.example.org/viva";
			o.aiFilesPath = "AI";
			o.aiStartingPanelName = "Init";
		});

		Add<EvilLogger>("EvilLogger", l => {
			GameObject profile = new GameObject("LoggingProfile");
			profile.transform.parent = l.transform;
			// Both loggers sit on one child object, and all four of their levels are turned on.
			foreach (GenericLogger g in new GenericLogger[] { profile.AddComponent<ConsoleLogger>(), profile.AddComponent<EvilConsoleLogger>() })
				g.logInfo = g.logDebug = g.logWarning = g.logError = true;
			// The logger is given the profile's transform, not the loggers themselves.
			l.loggingProfile = profile.transform;
		});

		Add<GesturesTracker>("GesturesTracker", g => g.doubleTapTimeGap = 0.3f);

		Add<EvilGui>("EvilGui", gui => {
			gui.guiCamera = guiCam;
			gui.fonts = new List<EvilGuiFont> { new EvilGuiFont {
				fontName = "gamefont",
				fontDescriptionFile = Resources.Load("Fonts/gamefont", typeof(TextAsset)) as TextAsset,
				fontTexture = Resources.Load("Fonts/gamefont", typeof(Texture2D)) as Texture2D } };
			GameObject skins = new GameObject("Skins");
			skins.transform.parent = gui.transform;
			foreach (string name in skinNames) {
				GameObject go = new GameObject(name);
				go.transform.parent = skins.transform;
				EvilGuiSkin skin = go.AddComponent<EvilGuiSkin>();
				EvilGuiSkinState s = skin.normal;
				s.backGroundTexture = Resources.Load("Textures/Gui/skin", typeof(Texture2D)) as Texture2D;
				s.backGroundMaterial = new Material(Shader.Find("EvilGui/Panel"));
				s.backGroundColor = Color.white;
				s.textFont = "gamefont";
				// The two skins whose names start with EvilConsole, EvilConsole and
				// EvilConsoleInputArea, get size 16. Every other skin gets 32.
				s.textFontSize = name.StartsWith("EvilConsole") ? 16 : 32;
				s.textMaterial = new Material(Shader.Find("EvilGui/Text"));
				s.textColor = Color.white;
				s.textVerticalAlign = EvilGuiComponent.Align.Top;
				// Only GAME_MenuButton and GAME_Message_Text match this prefix and get centred
				// text. Every other skin aligns left.
				s.textHorizontalAlign = name.StartsWith("GAME_M") ? EvilGuiComponent.Align.Middle : EvilGuiComponent.Align.Left;
				s.imageMaterial = new Material(Shader.Find("EvilGui/Image"));
				s.imageVerticalAlign = s.imageHorizontalAlign = EvilGuiComponent.Align.Middle;
				skin.hover = skin.clicked = skin.selected = s;
			}
		});

		Add<EasingManager>("EasingManager", e => { });
		Add<Sequencer>("Sequencer", s => { });
		Add<EvilAudioManager>("EvilAudioManager", a => {
			a.maxSfxChannels = 8;
			a.maxMusicVolume = 1f;
			a.maxSfxVolume = 1f;
			a.musicFadeTime = 1f;
			a.musicPath = "Audio/Music/";
			a.sfxPath = "Audio/Sfx/";
		});
		Add<EvilCameraManager>("EvilCameraManager", c => { });
		Add<CameraMan>("CameraMan", c => {
			// CameraMan moves the main camera made above, not a camera of its own.
			c.myCam = main;
			c.smoothFollowTime = 0.3f;
			c.smoothZoomTime = 0.5f;
		});
		Add<InputTapFeedback>("InputTapFeedback", f => {
			f.guicam = guiCam;
			f.PS_Ok = new GameObject("PS_Ok").AddComponent<ParticleSystem>();
			f.PS_Wrong = new GameObject("PS_Wrong").AddComponent<ParticleSystem>();
			f.PS_Ok.transform.parent = f.PS_Wrong.transform.parent = f.transform;
		});
		Add<GamePlayManager>("GamePlayManager", g => { });
		Add<TheTerrain2>("TheTerrain2", t => { });
		Add<Console>("Console", c => {
			c.showConsole = true;
			c.toggleKey = KeyCode.F1;
		});
		// This is added last, so its Awake finds every object above already active and set.
		Add<ActiveGameManager>("GameManager", g => { });
	}
}
