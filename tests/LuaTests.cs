/*
 * Runs the game's Lua layer against test scripts. LuaScene.Start builds the GUI, points
 * GameOptions at the TestLua folders and at Basque, clears the prefs and the cached game Lua
 * state, and then activates one object carrying EvilLogger, Console and EvilGameManager, so
 * startup runs with the logger already wired. LogLines captures each logged line as mode and text
 * so that tests can search for error messages. Each test gets a fresh prefs folder, and Dispose
 * resets Frames and the data path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Records every message it is handed as mode, a colon and the text; Has matches a substring
/// anywhere in any recorded line.
/// </summary>
public class LogLines : GenericLogger {
	public List<string> lines = new List<string>();
	public override void log(object _toLog, LogMode _mode) { lines.Add(_mode + ": " + _toLog); }
	public bool Has(string part) { return lines.Exists(l => l.Contains(part)); }
}

// The game started by EvilGameManager with the test script folders (tests/Data/Resources/TestLua)
// and the test language Basque, prefs in a fresh folder, the console shown.
static class LuaScene {
	public static LogLines Start(string dataPath) {
		GuiScene.Build();
		GameOptions o = GameOptions.Self;
		o.gameStartupScriptsFolder = "TestLua/Startup";
		o.rpgStartupScriptsFolder = "TestLua/Rules";
		o.scriptsFolersToPreload = new string[] { "TestLua/Preload", "Lua/Localization" };
		o.gameLanguage = o.fallbackLanguage = SystemLanguage.Basque;
		Application.persistentDataPath = dataPath;
		NewRun();
		// Clears the private cached game Lua state by reflection so that this start builds a new
		// one, instead of reusing the previous test's globals.
		typeof(LuaManager).GetField("_gameLua", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		GameObject go = new GameObject("Game");
		go.SetActive(false);
		LogLines log = new GameObject("Profile").AddComponent<LogLines>();
		// Only info and error are turned on, which covers the startup and error messages the tests
		// search for.
		log.logInfo = log.logError = true;
		go.AddComponent<EvilLogger>().loggingProfile = log.transform;
		Console console = go.AddComponent<Console>();
		console.showConsole = true;
		console.toggleKey = KeyCode.F1;
		go.AddComponent<EvilGameManager>();
		go.SetActive(true);
		// A single 0.1 second step before returning gives the game manager a frame to run its
		// startup.
		Frames.Step(0.1f);
		return log;
	}

	/** @brief Prefs as a new run of the program finds them: nothing read yet. */
	public static void NewRun() {
		// Both the private flag and the data are reset; resetting only one would leave stale
		// values or skip the reload from the file.
		typeof(EvilPlayerPrefs).GetField("alreadyRead", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		EvilPlayerPrefs.data = new Dictionary<string, string>();
	}

	public static object Lua(string name) { return LuaManager.getGameLua()[name]; }
}

// Lua scripting through the LuaInterface hand-on, and localisation.
public class LuaTests : IDisposable {
	readonly string dir = Path.Combine(Path.GetTempPath(), "luatests-" + Guid.NewGuid().ToString("N"));
	readonly LogLines log;
	readonly CatalogManager c = CatalogManager.Self;

	public LuaTests() {
		log = LuaScene.Start(dir);
	}

	public void Dispose() {
		Frames.Reset();
		Application.persistentDataPath = null;
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// A State subclass carrying a label, so the Lua hooks can tell the two states apart.
	/// </summary>
	public class NamedState : State {
		public string label;
	}

	[Fact]
	public void StartRunsTheScriptFoldersPastABrokenScript() {
		// 1.0 is the value expected from the startup scripts even though a_broken fails; its
		// failure is logged with the file path and the Lua message instead.
		Assert.Equal(1.0, LuaScene.Lua("startups"));
		InGameStoreObject probe = InGameStoreManager.stores["testStore"].storeObjects["probe"];
		Assert.Equal(12.5f, probe.cost);
		Assert.Equal(3, probe.quantity);
		Assert.NotNull(LuaManager.getGameLua().GetFunction("createStats_Probe"));
		Assert.True(log.Has("Lua error in file TestLua/Startup/a_broken\n"));
		Assert.True(log.Has("attempt to call a nil value (global 'missingFunction')"));

		Assert.True(LuaManager.preloadedScriptExists("TestLua/Preload", "greet"));
		Assert.False(LuaManager.preloadedScriptExists("TestLua/Preload", "nothere"));
		// The greet script reads WHO from the catalog, so WHO must be set before the script runs.
		c["WHO"] = "world";
		LuaManager.executePreloadedScript("TestLua/Preload", "greet");
		Assert.Equal("hello world", LuaScene.Lua("greeting"));
		// A missing preloaded script is expected to be logged, not thrown.
		LuaManager.executePreloadedScript("TestLua/Preload", "nothere");
		Assert.True(log.Has("Unable to find script: TestLua/Preload/nothere"));
	}

	[Fact]
	public void FunctionsTakeObjectsAndHandValuesBack() {
		StatsContainer stats = new StatsContainer();
		stats.setStatVal("Resources", "Money", 100);
		// Lua numbers come back as doubles, hence 70.0; the next check shows that pay changed the
		// passed StatsContainer in place.
		Assert.Equal(new object[] { 70.0, "paid" }, LuaManager.executeFunctionIfExists("pay", stats, 30));
		Assert.Equal(70f, stats.getStatValue("Resources", "Money"));

		// Comparing the error counts before and after shows that an undefined name and a name
		// holding a non-function both return an empty array without logging; a function that
		// throws also returns an empty array, but is logged.
		int errors = log.lines.FindAll(l => l.StartsWith("error")).Count;
		Assert.Empty(LuaManager.executeFunctionIfExists("nothing"));
		Assert.Empty(LuaManager.executeFunctionIfExists("startups"));
		Assert.Equal(errors, log.lines.FindAll(l => l.StartsWith("error")).Count);
		Assert.Empty(LuaManager.executeFunctionIfExists("fails"));
		Assert.True(log.Has("Lua Exception in function: fails"));
	}

	[Fact]
	public void ConsoleLuaCommandRunsCodeAndLogsItsErrors() {
		Input.SetKey(KeyCode.F1, true);
		Input.SetKey(KeyCode.F1, false);
		GuiScene.Step(3);
		// The trailing newline submits the line, and two GUI steps let the console run it.
		Input.AddInputString("lua typed = 6 * 7\n");
		GuiScene.Step(2);
		Assert.Equal(42.0, LuaScene.Lua("typed"));
		Input.AddInputString("lua typed = = 1\n");
		GuiScene.Step(2);
		Assert.True(log.Has("Lua error in file Commandline\n[string \"chunk\"]:1: unexpected symbol near '='"));
	}

	[Fact]
	public void StateHooksRunForTheStateEnteredAndTheStateLeft() {
		StateManager states = EvilGameManager.Self.gameStates;
		states.addState(new NamedState { label = "menu" }, "Menu");
		states.addState(new NamedState { label = "play" }, "Play");
		states.changeToState("Menu");
		states.changeToState("Play");
		// The hooks string records the order: enter Menu, then on the change exit Menu before
		// entering Play.
		Assert.Equal("enter menu;exit menu;enter play;", LuaScene.Lua("hooks"));
	}

	[Fact]
	public void CatalogRunsTheSharedScriptThenTheLanguageOrTheFallback() {
		Assert.Equal("Hasi", c["MENU_START"]);
		Assert.Equal("Informazioa", c["STORE_INFO"]);
		c["MENU_START"] = "changed";
		// After reloading with Estonian, the Basque values are expected again and the direct
		// assignment is undone; a key with no entry reads back as the key itself.
		CatalogManager.loadCatalog("Estonian");
		Assert.Equal("Hasi", c["MENU_START"]);
		Assert.Equal("Informazioa", c["STORE_INFO"]);
		Assert.Equal("NO_SUCH_KEY", c["NO_SUCH_KEY"]);
	}
}
