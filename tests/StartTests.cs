/*
 * Boots the whole main scene through MainScene.Build and drives it with the text commands
 * Program.Do accepts (wait, click, key, type). It then checks the menus, options, store, game over
 * screen and console by reading GUI components found by guiID.name or by label text. MainSceneRun
 * clears the statics that survive between boots and gives each boot a persistent data folder under
 * the temp directory. Reset deletes those folders when each test is disposed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/** @brief Boots the main scene through the start's builder and drives it with the start's commands. */
public static class MainSceneRun {
	/// <summary>
	/// All data folders sit under one root so Reset can delete them together.
	/// </summary>
	static readonly string dataRoot = Path.Combine(Path.GetTempPath(), "host-tests");

	public static string NewDataPath() {
		// A new GUID folder gives a boot empty prefs; booting twice with the same path, as the
		// options test does, reads back what the first run saved.
		return Path.Combine(dataRoot, Guid.NewGuid().ToString("N"));
	}

	static void SetStatic(Type t, string field, object value) {
		// Reaches public and private statics alike; a wrong field name makes GetField return null
		// and SetValue throw.
		t.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
	}

	/** @brief A clean engine and the game's statics that outlive a scene cleared. */
	public static void Clear() {
		Frames.Reset();
		SetStatic(typeof(LuaManager), "_gameLua", null);
		// The console must start closed, and alreadyRead is reset so the prefs are read again from
		// the next data path.
		SetStatic(typeof(Console), "opened", false);
		SetStatic(typeof(Console), "lines", new List<string>());
		SetStatic(typeof(EvilPlayerPrefs), "alreadyRead", false);
		EvilPlayerPrefs.data = new Dictionary<string, string>();
		GesturesTracker.flushGestures();
		InputDirector.focus = null;
	}

	/** @brief Cleared as at a test's start, the data folders deleted. */
	public static void Reset() {
		Clear();
		Application.persistentDataPath = null;
		if (Directory.Exists(dataRoot)) Directory.Delete(dataRoot, true);
	}

	/** @brief Prefs read from dataPath, the main scene built by the start, 1 s played. */
	public static void Boot(string dataPath) {
		Clear();
		Application.persistentDataPath = dataPath;
		MainScene.Build();
		Wait(1f);
	}

	public static void Wait(float seconds) {
		// Invariant culture keeps the decimal point, so 0.4 is never written with a comma under
		// another culture.
		Program.Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));
	}

	/** @brief The GUI component shown as guiID.name, or null. */
	public static EvilGuiComponent Gui(string id) {
		foreach (EvilGuiComponent c in UnityEngine.Object.FindObjectsOfType<EvilGuiComponent>())
			if (c.ready && c.guiID + "." + c.name == id) return c;
		return null;
	}

	public static EvilGuiLabel Label(string text) {
		foreach (EvilGuiLabel l in UnityEngine.Object.FindObjectsOfType<EvilGuiLabel>())
			if (l.ready && l.text == text) return l;
		return null;
	}

	/** @brief Clicks the middle of the component's rect, then lets a tap's time pass. */
	public static void Click(EvilGuiComponent c) {
		// Aims at the rect's centre: a component at rx 100 with rw 50 is clicked at x 125.
		Program.Do("click " + (c.rx + c.rw / 2) + " " + (c.ry + c.rh / 2));
		Wait(0.4f);
	}

	public static void Click(string id) { Click(Gui(id)); }

	public static void ConsoleLine(string line) {
		// The string ends in a backslash and an n as two characters, not a newline, and the type
		// command receives them as text.
		Program.Do("type " + line + "\\n");
		Wait(0.2f);
	}

	public static string ConsoleText() { return ((EvilGuiLabel)Gui("Console.Label")).text; }
}

public class StartTests : IDisposable {
	/// <summary>
	/// Texts are compared against catalog entries rather than literals, so the tests follow the
	/// loaded language.
	/// </summary>
	static readonly CatalogManager c = CatalogManager.Self;

	/// <summary>
	/// xUnit calls Dispose after each test, clearing the statics and deleting the data folders.
	/// </summary>
	public void Dispose() { MainSceneRun.Reset(); }

	static string Text(string id) { return ((EvilGuiLabel)MainSceneRun.Gui(id)).text; }

	[Fact]
	public void StartReachesTheMainMenuWithProfileCatalogAndMusic() {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		// A translated key means the catalog was loaded, since the key itself is not returned.
		Assert.NotEqual("MENU_START", c["MENU_START"]);
		string[] keys = { "MENU_START", "MENU_OPTIONS", "MENU_GUIDE", "MENU_CREDITS" };
		for (int i = 0; i < 4; i++) Assert.Equal(c[keys[i]], Text("MainMenu.Button_" + i));
		Assert.Equal("default", PlayerProfileManager.currentPlayer.playerName);
		Assert.Equal(100f, PlayerProfileManager.currentPlayer.playerStats["Resources"]["Money"].valueF);
		AudioSource music = GameObject.Find("MUSIC").audio;
		Assert.True(music.isPlaying);
		Assert.Equal("MenuMusic", music.clip.name);
	}

	[Fact]
	public void MainMenuIconOpensItsUrlAndEscapeQuits() {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		MainSceneRun.Click("MainMenuIcons.Youtube");
		Assert.Equal(GameOptions.Self.youtube_URL, Application.lastOpenedURL);
		Assert.False(Application.quitRequested);
		Program.Do("key Escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void OptionsVolumesAreClampedSavedAndRestoredAtTheNextStart() {
		string data = MainSceneRun.NewDataPath();
		MainSceneRun.Boot(data);
		EvilPlayerPrefs.SetFloat("sfx_vol", 0f);
		MainSceneRun.Click(MainSceneRun.Label(c["MENU_OPTIONS"]));
		// Music starts at level 8; two clicks raise it to 10, saved as 1, so a shown level is
		// tenths of the saved volume.
		Assert.Equal(c["MENU_MUSIC"] + " 8", Text("OptionsMenu.Button_0"));
		MainSceneRun.Click("OptionsMenu.musicup");
		MainSceneRun.Click("OptionsMenu.musicup");
		Assert.Equal(c["MENU_MUSIC"] + " 10", Text("OptionsMenu.Button_0"));
		Assert.Equal(1f, EvilPlayerPrefs.GetFloat("mus_vol"));
		// sfx_vol is already 0, so the down click keeps the level at 0.
		MainSceneRun.Click("OptionsMenu.sfxdown");
		Assert.Equal(c["MENU_EFFECTS"] + " 0", Text("OptionsMenu.Button_1"));
		Assert.Equal(0f, EvilPlayerPrefs.GetFloat("sfx_vol"));
		MainSceneRun.Click("OptionsMenu.Button_2");
		MainSceneRun.Wait(1f);
		Assert.Null(MainSceneRun.Gui("OptionsMenu.Button_0"));
		Assert.Equal(c["MENU_START"], Text("MainMenu.Button_0"));

		// Booting again on the same data path restores the saved music volume of 1.
		MainSceneRun.Boot(data);
		Assert.Equal(1f, EvilAudioManager.Self.currentMusicVolume);
		MainSceneRun.Click(MainSceneRun.Label(c["MENU_OPTIONS"]));
		Assert.Equal(c["MENU_MUSIC"] + " 10", Text("OptionsMenu.Button_0"));
		Assert.Equal(c["MENU_EFFECTS"] + " 0", Text("OptionsMenu.Button_1"));
	}

	[Theory]
	[InlineData("MENU_CREDITS", "Marco Bellini")]
	[InlineData("MENU_GUIDE", "Chiama il 118")]
	public void CreditsAndGuideShowTheirLinesScrollAndGoBack(string button, string line) {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		MainSceneRun.Click(MainSceneRun.Label(c[button]));
		EvilGuiLabel shown = MainSceneRun.Label(line);
		Assert.NotNull(shown);
		int y = shown.ry;
		MainSceneRun.Wait(1f);
		// The shown line moves down the screen as the text scrolls, so its ry grows.
		Assert.True(shown.ry > y);
		MainSceneRun.Click(MainSceneRun.Label(c["MENU_BACK"]));
		MainSceneRun.Wait(1f);
		Assert.Null(MainSceneRun.Label(line));
		Assert.Equal(c["MENU_START"], Text("MainMenu.Button_0"));
	}

	[Fact]
	public void LevelSelectionGoesBackAndShowsTheLoadingLabelAfterALevelClick() {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		MainSceneRun.Click(MainSceneRun.Label(c["MENU_START"]));
		Assert.Equal(c["SELLIV"], Text("LevelSelection.titolo"));
		MainSceneRun.Click(MainSceneRun.Label(c["MAINMENU"]));
		Assert.Null(MainSceneRun.Gui("LevelSelection.titolo"));
		MainSceneRun.Wait(1f);
		MainSceneRun.Click(MainSceneRun.Label(c["MENU_START"]));
		// The loading label appears only once a level button is clicked.
		Assert.Null(MainSceneRun.Label("LOADING..."));
		MainSceneRun.Click("LevelSelection.btn2");
		Assert.NotNull(MainSceneRun.Label("LOADING..."));
	}

	[Fact]
	public void StoreReachedByLuaBuysOnceRefusesTooDearTurnsPortraitsAndGoesBack() {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		// F1 opens the console for the Lua line and the second F1 closes it again.
		Program.Do("key F1");
		MainSceneRun.ConsoleLine("lua StateManager:changeToState(\"Store\")");
		Program.Do("key F1");
		MainSceneRun.Wait(1f);
		Assert.Null(MainSceneRun.Gui("MainMenu.Button_0"));
		InventorySlotContainer weapons = PlayerProfileManager.currentPlayer.inventory["Weapons"];
		MainSceneRun.Click("StoreGui.kit");
		Assert.Equal("Kit", Text("StoreGui.prodName"));
		MainSceneRun.Click("StoreGui.prodBuy");
		// Buying the kit takes the money from 100 to 70 and puts it in the first weapons slot; a
		// second buy changes neither the money nor the slot count.
		Assert.Equal("70", Text("StoreGui.money"));
		Assert.Equal("kit", weapons.getfromSlot(0).gameUnitID);
		MainSceneRun.Click("StoreGui.prodBuy");
		Assert.Equal(70f, PlayerProfileManager.currentPlayer.playerStats["Resources"]["Money"].valueF);
		Assert.Equal(1, weapons.slotsCount);
		MainSceneRun.Click("StoreGui.defibrillator");
		Assert.Equal("Ridà il ritmo al cuore", Text("StoreGui.prodLabel"));
		MainSceneRun.Click("StoreGui.prodInfo");
		Assert.Equal("https://it.wikipedia.org/wiki/Defibrillatore", Application.lastOpenedURL);
		// The defibrillator costs more than the money left, so the store shows a modal and adds
		// nothing.
		MainSceneRun.Click("StoreGui.prodBuy");
		Assert.Equal("NEGOZIO", Text("Modal.title"));
		Assert.Equal(1, weapons.slotsCount);
		MainSceneRun.Click("Modal.label0");
		Assert.Null(MainSceneRun.Gui("Modal.title"));
		Assert.Equal("Soccorritore", Text("StoreGui.characterName"));
		MainSceneRun.Click("StoreGui.next");
		Assert.Equal("Infermiera", Text("StoreGui.characterName"));
		MainSceneRun.Click("StoreGui.prev");
		Assert.Equal("Soccorritore", Text("StoreGui.characterName"));
		MainSceneRun.Click("StoreGui.backLabel");
		MainSceneRun.Wait(2f);
		Assert.Null(MainSceneRun.Gui("StoreGui.kit"));
		Assert.NotNull(MainSceneRun.Gui("MainMenuIcons.Facebook"));
		LuaManager.getGameLua().DoString("StateManager:changeToState(\"Store\")");
		MainSceneRun.Wait(1f);
		// Re-entering the store through Lua keeps the kit bought earlier.
		Assert.Equal("kit", weapons.getfromSlot(0).gameUnitID);
	}

	[Fact]
	public void GameOverShowsItsLabelsNextGoesToTheMenuReplyToTheStore() {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		Program.Do("key F1");
		MainSceneRun.ConsoleLine("lua StateManager:changeToState(\"GameOver\")");
		Program.Do("key F1");
		Assert.Equal(c["GAMEOVER_TITLE"], Text("GAMEOVER.title"));
		// Next leads back to the main menu, and reply on a second game over opens the store, whose
		// gotoNext reaches level selection after 2.5 s.
		MainSceneRun.Click("GAMEOVER.next");
		Assert.Null(MainSceneRun.Gui("GAMEOVER.title"));
		Assert.NotNull(MainSceneRun.Gui("MainMenuIcons.Facebook"));
		LuaManager.getGameLua().DoString("StateManager:changeToState(\"GameOver\")");
		MainSceneRun.Wait(0.5f);
		MainSceneRun.Click("GAMEOVER.reply");
		MainSceneRun.Click("StoreGui.kit");
		MainSceneRun.Click("StoreGui.prodBuy");
		MainSceneRun.Click("StoreGui.gotoNext");
		MainSceneRun.Wait(2.5f);
		Assert.Equal(c["SELLIV"], Text("LevelSelection.titolo"));
	}

	[Fact]
	public void ConsoleOpenedByItsKeyRunsTypedCommands() {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		EvilGuiComponent panel = MainSceneRun.Gui("Console.BGPanel");
		// The console panel waits below the screen's bottom edge until F1 slides it in.
		Assert.True(panel.ry >= Screen.height);
		Program.Do("key F1");
		MainSceneRun.Wait(1f);
		Assert.True(panel.ry < Screen.height);
		// An empty line is sent first; the following commands must still work.
		MainSceneRun.ConsoleLine("");
		MainSceneRun.ConsoleLine("help");
		Assert.Contains("storemanager:  Lists the available stores", MainSceneRun.ConsoleText());
		MainSceneRun.ConsoleLine("lua c[\"CONSOLE_TEST\"] = \"done\"");
		Assert.Equal("done", c["CONSOLE_TEST"]);
		MainSceneRun.ConsoleLine("storemanager list");
		Assert.Contains("Store: defaultStore  Products: 2", MainSceneRun.ConsoleText());
	}
}
