/*
 * Opens the in-game console on a built GUI scene, types commands into it and checks the text its
 * label shows; the store and pool managers are initialised so that their list commands have data.
 * Keys go in through Input.SetKey and text through Input.AddInputString, each followed by a few
 * GUI frames so the console reads them. Each test starts with the console open and cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The console and its commands, the store manager.
public class ConsoleTests {
	/// <summary>
	/// Field initialisers run before the constructor body, so the GUI scene exists before the
	/// console is added.
	/// </summary>
	readonly EvilGui gui = GuiScene.Build();
	readonly EvilGuiLabel label;

	public ConsoleTests() {
		GameObject go = new GameObject("Console");
		// The console stays inactive while showConsole and the F1 toggle key are set, so its
		// start-up code sees them.
		go.SetActive(false);
		Console console = go.AddComponent<Console>();
		console.showConsole = true;
		console.toggleKey = KeyCode.F1;
		go.SetActive(true);
		InGameStoreManager.init();
		ResourceManager.init();
		label = gui.getComponent<EvilGuiLabel>("Label");
		// F1 opens the console, and clear removes whatever it printed at start, so each test reads
		// only its own output.
		Press(KeyCode.F1);
		Type("clear\n");
	}

	/// <summary>
	/// Down and up in one go counts as a single press; the three GUI frames let the console act on
	/// it.
	/// </summary>
	static void Press(KeyCode k) {
		Input.SetKey(k, true);
		Input.SetKey(k, false);
		GuiScene.Step(3);
	}

	static void Type(string text) {
		Input.AddInputString(text);
		GuiScene.Step(2);
	}

	[Fact]
	public void CommandsAnswerInTheConsole() {
		Type("help\n");
		Assert.Contains("*** Available commands ***", label.text);
		Assert.Contains("storemanager:  Lists the available stores", label.text);
		Type("clear\n");
		Assert.Equal("", label.text);
		Type("loglevel\n");
		Type("loglevel WARNING\n");
		Type("loglevel loud\n");
		Type("nosuch thing\n");
		Type("sysinfo\n");
		// In the first six lines, loglevel alone reports the current level and the level name
		// matches regardless of case. An unknown level or command gives an error line, and sysinfo
		// starts with a blank line before its header.
		Assert.Equal(new[] { "Actual log level: Info", "Log level set to: Warning", "[ERROR] Loglevel not found", "ERROR: Command <nosuch> not found", "", "*** System Info ***" },
			label.text.Split('\n')[0..6]);
		Type("consoletest\n");
		Assert.Contains("DEBUG CONSOLE LINE", label.text);
		Type("history\n");
		// History lists every command since the constructor's clear, with history itself last.
		Assert.EndsWith("*** History ***\nclear\nhelp\nclear\nloglevel\nloglevel WARNING\nloglevel loud\nnosuch thing\nsysinfo\nconsoletest\nhistory\n", label.text);
		string before = label.text;
		// A blank command changes nothing.
		Type("   \n");
		Assert.Equal(before, label.text);
		Press(KeyCode.F1);
	}

	[Fact]
	public void HistoryRecallAndPaging() {
		for (int i = 0; i < 4; i++) Type("consoletest\n");
		Type("help\n");
		EvilGuiText line = gui.getComponent<EvilGuiText>("CommandLine");
		// Up steps back one command at a time, first help and then consoletest; Down comes forward
		// to help again.
		Press(KeyCode.UpArrow);
		Press(KeyCode.UpArrow);
		Assert.Equal("consoletest", line.getText());
		Press(KeyCode.DownArrow);
		Assert.Equal("help", line.getText());
		// label.y scrolls the output and is negative at the bottom. Home shows the top (0),
		// PageDown moves a page down without reaching the bottom, and End returns there.
		float bottom = label.y;
		Press(KeyCode.Home);
		Assert.Equal(0, label.y);
		Press(KeyCode.PageDown);
		Assert.True(label.y < 0 && label.y > bottom);
		Press(KeyCode.End);
		Assert.Equal(bottom, label.y);
		Press(KeyCode.F1);
	}

	[Fact]
	public void StoresMergeStockAndGiveAtMostWhatTheyHaveAndManagersList() {
		InGameStore store = InGameStoreManager.Self.getStore("weapons");
		Assert.Same(store, InGameStoreManager.Self.getStore("weapons"));
		// Adding an id already in stock adds to its quantity (3 + 2 = 5) and takes the newer cost,
		// 12. getObject gives at most what is left: 4, then the last 1, and 0 for an unknown id.
		store.addObject("sword", "SWORD", 10, 3);
		store.addObject("sword", "SWORD", 12, 2);
		store.addObject("bow", "BOW", 5, 1);
		Assert.Equal(12, store.storeObjects["sword"].cost);
		Assert.Equal(4, store.getObject("sword", 4));
		Assert.Equal(1, store.getObject("sword", 4));
		Assert.Equal(0, store.getObject("axe", 1));
		// Asking for a store that is missing creates it. The list shows the stores in creation
		// order with their product counts.
		InGameStoreManager.Self.getStore("empty");
		Type("storemanager list\n");
		Assert.Contains(" Store: weapons  Products: 2\n Store: empty  Products: 0", label.text);
		ResourceManager.gameObjectsBlueprints["TestListed"] = new GameObject("Listed");
		ResourceManager.createGameObjectPool("TestListed", 2, 1);
		ResourceManager.loadAndInstantiateGameObject("TestListed");
		Type("poolermanager list\n");
		// A pool row is the name padded to 70 columns, followed by three numbers 8 columns wide
		// each.
		Assert.Contains(string.Format("{0,-70}{1,8}{2,8}{3,8}", "TestListed", 1, 1, 2), label.text);
		Press(KeyCode.F1);
	}
}
