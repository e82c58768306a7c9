/*
 * Drop-down in-game console that keeps a shared, size-capped log of text lines and runs typed
 * commands. Awake builds the command and help tables and registers the built-in commands. Only
 * when showConsole is set does it also create the panel, the scrolling label and the command line,
 * whose Enter and arrow events drive onCommand and the history handlers. The static log methods
 * can be called from anywhere: they append to the static lines list and set changed. Update
 * rebuilds the label text only on frames where the console is open and changed is set. Scrolling
 * is held as offsetY, measured up from the newest lines and clamped every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Console : MonoBehaviour {
	
	/// <summary>
	/// Signature of every registered command handler: the command word, then the rest of the line
	/// after the first space, or an empty string.
	/// </summary>
	public delegate void commandDelegate(String command, String param);

	public int windowId = 999;
	public String windowTitle = "JaltatoConsole";
	public int heightScreenPercent = 90;
	/// <summary>
	/// When false, Awake creates no GUI and toggleConsole returns at once, but logging and command
	/// registration still work.
	/// </summary>
	public bool showConsole;
	public KeyCode toggleKey;
	
	
	
	private EvilGuiLabel label;
	private EvilGuiPanel cns;
	private EvilGuiText commandLine;
	
	protected int height;
	private int textBoxH = 32;

	/// <summary>
	/// Height of the visible log area: the total height minus 24, minus textBoxH for the command
	/// line.
	/// </summary>
	private int labH;
	/// <summary>
	/// Scroll distance in pixels up from the bottom of the log; 0 shows the newest lines.
	/// </summary>
	private int offsetY;
	/// <summary>
	/// Position in commandBuffer while browsing with the arrow keys; -1 means not browsing, so the
	/// first Up shows index 0, the newest entry.
	/// </summary>
	private int bufferIndex = -1;

	/// <summary>
	/// Level names indexed by the numeric value of ConsoleLogLevel; commandLogLevel converts
	/// between names and levels through this index.
	/// </summary>
	private String[] llstring;
	/// <summary>
	/// Static, so every Console instance shares it; Awake creates a fresh table, and
	/// registerCommand needs Awake to have run first or this is still null.
	/// </summary>
	protected static Dictionary<String, commandDelegate> commands;
	protected static Dictionary<String, String> helps;
	/// <summary>
	/// Typed commands, newest first, with consecutive repeats skipped.
	/// </summary>
	protected static List<String> commandBuffer;

	/// <summary>
	/// Created at declaration, unlike commands, so log calls work even before any Console has
	/// woken.
	/// </summary>
	protected static List<String> lines = new List<String>();
	/// <summary>
	/// Set by every append and by clear; Update rebuilds the label only while this is set, then
	/// clears it.
	/// </summary>
	protected static bool changed = true;
	protected static bool opened = false;
 
	/**
	 * Dimensione dell'history dei messaggi in console
	 */
	public static int bufferLines = 300;
	/// <summary>
	/// A message logged with a level is kept only when its level &lt;= this threshold; log calls
	/// without a level always pass.
	/// </summary>
	public static ConsoleLogLevel messageThresold = ConsoleLogLevel.Info;	
	
	void Awake() {
		
		llstring = new String[4] { "Error", "Warning", "Info", "DebugMessage" };
		allowedChars = " ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789|\\!\"=?^-_,;.:#<>+*@$%&/()[]{}";

		heightScreenPercent = Mathf.Clamp(heightScreenPercent, 0, 100); 
		// Example: Screen.height 768 at 90 percent gives floor(691.2) = 691, and labH becomes 691
		// - 24 - 32 = 635.
		height = Mathf.FloorToInt((float)Screen.height * (float)heightScreenPercent / 100.0f);
		commands = new Dictionary<String, commandDelegate> ();
		helps = new Dictionary<string, string> ();
		labH = height - 24 - textBoxH;
		
		commandBuffer = new List<string> ();
		

		// Replaces the default threshold with the game's configured level when GameOptions is
		// present.
		if (GameOptions.Self != null) {
			setLogLevel(GameOptions.Self.EvilConsole_LogLEvel);
		}

		// The panel starts at y = -height, fully above the screen, and toggleConsole slides it
		// between that position and 0.
		if (showConsole) {
			// console panel
			cns = EvilGuiPanel.create ("Console.BGPanel", 0, -height, Screen.width, height, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
			cns.zorder = 1000;
			cns.setSkin("EvilConsole");
			cns.Update();
	
			EvilGuiContainer cnt = EvilGuiContainer.create("Console.BGPanelCnt", 0, 0, Screen.width, labH + 4, cns, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
			// The clip area is inset 8 pixels on each side, so the label can move past it while
			// scrolling and only the part inside is drawn.
			cnt.setClipArea(8, 8, Screen.width - 16, labH - 16 );
			cnt.setSkin("EvilConsole");
			cnt.Update();
	
			label = EvilGuiLabel.create ("Console.Label", "Console", 12, 12, cnt);
			label.setSkin("EvilConsole");
	
			commandLine = EvilGuiText.create("Console.CommandLine", string.Empty, 8, 8, cns.rw - 16, textBoxH, cns, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Left);
			// Enter runs the typed line; Up and Down walk through commandBuffer.
			commandLine.registerDelegate("onPressEnter",onCommand);
			commandLine.registerDelegate("onUpArrow",onUpArrow);
			commandLine.registerDelegate("onDownArrow",onDownArrow);
			
			commandLine.setSkin("EvilConsoleInputArea");
			commandLine.labelScript.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
	
			commandLine.labelScript.Update();
		}
		

		// std commands
		registerCommand ("help", commandHelp, "Shows all available commands");
		// The built-ins go through registerCommand like any other command, so a later registration
		// under one of these names is refused with an error line.
		registerCommand ("loglevel", commandLogLevel, "Shows and sets actual loglevel.\n     loglevel <Error,Warning,Info,DebugMessage>: sets log level\n     loglevel: shows current loglevel");
		registerCommand ("sysinfo", commandSysInfo, "Show system infos");
		registerCommand ("clear", commandClear, "Clears the console");
		registerCommand ("history", commandHistory, "Shows command history");
		registerCommand ("consoletest", commandTest, "A console loglevel test");
	}
	

	void Update() {
		if (InputDirector.getKeyDown("All", toggleKey)) {
			toggleConsole();
		}
		
		// Paging keys and redraws run only while open; lines logged while closed leave changed
		// set, so they appear on the first open frame.
		if (opened) {
			
			if (InputDirector.getKeyDown("All", KeyCode.PageUp)) {
				upOnePage();
			}
			if (InputDirector.getKeyDown("All", KeyCode.PageDown)) {
				downOnePage();
			}
			
			if (InputDirector.getKeyDown("All", KeyCode.Home)) {
				firstPage();
			}
			if (InputDirector.getKeyDown("All", KeyCode.End)) {
				lastPage();
			}
			
		
			if (changed) {
		
				if (showConsole)
					drawConsole();
					
				changed = false;
			}
			
			// Example: with labH 635 and a label 1000 high, offsetY is clamped to 0..365 and y =
			// -365 + offsetY. So 0 aligns the last line with the bottom and 365 shows the top.
			if (label.h > labH) {
				offsetY = Mathf.Clamp(offsetY, 0, label.rh - labH);
				label.y = -(label.rh - labH) + offsetY;
			}
		}
	}

	public void firstPage()
	{
		// The largest offset, which shows the oldest lines.
		offsetY = label.rh - labH;
	}
	
	public void lastPage()
	{
		offsetY = 0;
	}
	
	public void upOnePage()
	{
		// May overshoot the top; Update clamps offsetY before using it.
		offsetY += labH;
	}
	
	public void downOnePage()
	{
		offsetY -= labH;
	}
	
	public void toggleConsole() {
		
		// Without showConsole there is no panel or command line to move.
		if (!showConsole) {
			return;
		}
		
		// opened flips at once while the panel is still easing, so the paging keys already respond
		// during the slide.
		if (opened) {
			Easing.easeFloat(cns.y, -height, 0.5f, EasingType.InOutCubic).setOnEasingProgressFloat(
				delegate(Easing es, float val) {
					cns.y = Mathf.RoundToInt(val);
				}
			);
			opened = false;
			commandLine.unfocus(commandLine);
		} else {
			Easing.easeFloat(cns.y, 0, 0.5f, EasingType.InOutCubic).setOnEasingProgressFloat(
				delegate(Easing es, float val) {
					cns.y = Mathf.RoundToInt(val);
				}
			);
			opened = true;			
			// Focus moves to the command line so typing goes there straight away.
			commandLine.focus(commandLine);
		}
		
	}
	
	
	public static void setLogLevel(ConsoleLogLevel level) {
		messageThresold = level;

	}

	/// <summary>
	/// Appends the line and drops the oldest once the list passes bufferLines; with the default
	/// 300, the 301st line removes the first.
	/// </summary>
	protected static void _log(string line) {
		
		lines.Add(line);
		changed = true;
		
		// remove older lines in stack 
		if (lines.Count > bufferLines) {
			lines.RemoveAt(0);
		}
		

	}
		
	public static void log(string line) {
		_log(line);
	}
	
	public static void log(string line, ConsoleLogLevel level) {
		// Example: with the threshold at Warning, error and warning lines pass while info and
		// debug lines are dropped.
		if (level <= messageThresold)
			_log(line);
	}
	
	public static void info(string line) {
		log("[INFO] " + line, ConsoleLogLevel.Info);
	}
	
	public static void warning(string line) {
		log("[WARNING] " + line, ConsoleLogLevel.Warning);
	}
	
	public static void debug(string line) {
		log("[DEBUG] " + line, ConsoleLogLevel.DebugMessage);
	}
	
	public static void error(string line) {
		log("[ERROR] " + line, ConsoleLogLevel.Error);
	}
	
	
	public static void title(string title) {
		// No level is given, so title lines ignore the threshold.
		log("\n*** " + title + " ***");
	}
	
	public static void systemInfo() {
		title ("System Info");
		log ("OS: " + SystemInfo.operatingSystem);
		log ("CPU: " + SystemInfo.processorCount + " core, " + SystemInfo.processorType);
		log ("Mem: " + SystemInfo.systemMemorySize + "Mb");
		log ("Gfx: " + SystemInfo.graphicsDeviceVendor + " " + SystemInfo.graphicsDeviceVersion + " " + SystemInfo.graphicsMemorySize + "Mb");

		log ("Res: " + Screen.width + "x" + Screen.height);
	}
	
	/// <summary>
	/// Enter handler for the command line: filters the text, records it in history, splits the
	/// command from its parameter and invokes the registered delegate.
	/// </summary>
	public void onCommand(Vector3 _coords, EvilGuiComponent _component) {
		
		String line = commandLine.getText();
		
		// Blank input is ignored, and the field keeps focus.
		if (line.Trim () == String.Empty) {
			commandLine.focus(commandLine);
			return;
		}
		
		
		// clean UnusedAllowedChar
		String newLine = string.Empty;
		// Characters missing from allowedChars are dropped, so tabs or accented letters vanish
		// from both the command and its history entry.
		for (int i=0; i<line.Length; i++) {
			if (allowedChars.IndexOf(line[i]) != -1)
				newLine += line[i];
		}
		line = newLine;
		
		// add command to buffer if not equal to the last one
		if (commandBuffer.Count == 0 || commandBuffer[0] != line) {
			commandBuffer.Reverse();
			commandBuffer.Add(line);
			commandBuffer.Reverse();
		}
	
		// Resets browsing, so the next Up shows the newest entry.
		bufferIndex = -1;
			
		commandLine.setText(string.Empty);
		
		// parse command			
		String[] parts = line.Trim(new Char[] {' ', '\n', '\t', '\r'}).Split(new Char[]{' '}, 2);
		String command = string.Empty;
		String param = string.Empty;
		
		
		if (parts.Length >0)
			command = parts[0];	
		if (parts.Length >1)
			param = parts[1];
		
		// reset scrolling
		offsetY = 0;	
			
		// Lookup is an exact, case-sensitive match on the first word.
		if (commands.ContainsKey(command)) {
			commands[command].Invoke(command, param);
		} else {
			log("ERROR: Command <" + parts[0] + "> not found");
		}
		
		commandLine.focus(commandLine);
	}
	
	/// <summary>
	/// Refuses names already present, keeping the first handler and its help text.
	/// </summary>
	public static void registerCommand(string command, commandDelegate cmd, string help) {
		if (commands.ContainsKey(command)) {
			log("ERROR: Command <" + command + "> already exists");
			return;
		}
		commands[command] = cmd;
		helps[command] = help;
		return;
	}
	
	
	
	/// <summary>
	/// Rebuilds the whole label text from all buffered lines, each followed by a newline.
	/// </summary>
	private void drawConsole() {
		
		
		
		String text = string.Empty;
		foreach (String line in lines) {
			text += line + "\n";
		}
		
		label.setText(text);
		
	}
	
	public void commandHelp(String command, String param) {
		title("Available commands");
		
		// Commands registered with blank help text are left out of the listing.
		foreach (KeyValuePair<String, String> pair in helps) {
				if (pair.Value.Trim(new char[] {' ', '\t'}) != string.Empty)
					log(pair.Key + ":  " + pair.Value);
		}
	}
	
	public void commandHistory(String command, String param) {
		title("History");
		// Reverses temporarily so history prints oldest first, then restores the newest-first
		// order.
		commandBuffer.Reverse();
		foreach (String line in commandBuffer) {
				log(line);
		}		
		commandBuffer.Reverse();
	}
	
	
	public void commandSysInfo(String command, String param) {
		systemInfo();
	}
	
	/// <summary>
	/// Clears only the log; the command history is kept.
	/// </summary>
	public void commandClear(String command, String param) {
		lines.Clear();
		offsetY = 0;
		changed = true;
	}
	
	public void commandTest(String command, String param) {
		
		title("CONSOLE LOGLEVEL TEST");
		// Leaves the threshold at DebugMessage afterwards, not at its earlier value.
		setLogLevel(ConsoleLogLevel.Error);
		
		error("ERROR CONSOLE LINE");
		warning("WARNING CONSOLE LINE");
		info("INFO CONSOLE LINE");
		debug("DEBUG CONSOLE LINE");
		log ("You should see only ERROR line\n\n");
		
		setLogLevel(ConsoleLogLevel.Warning);
		
		error("ERROR CONSOLE LINE");
		warning("WARNING CONSOLE LINE");
		info("INFO CONSOLE LINE");
		debug("DEBUG CONSOLE LINE");
		log ("You should see only ERROR, WARNING line\n\n");
		
		setLogLevel(ConsoleLogLevel.Info);
	
		error("ERROR CONSOLE LINE");
		warning("WARNING CONSOLE LINE");
		info("INFO CONSOLE LINE");
		debug("DEBUG CONSOLE LINE");
		log ("You should see only ERROR, WARNING, INFO line\n\n");
	
		setLogLevel(ConsoleLogLevel.DebugMessage);
	
		error("ERROR CONSOLE LINE");
		warning("WARNING CONSOLE LINE");
		info("INFO CONSOLE LINE");
		debug("DEBUG CONSOLE LINE");
		log ("You should see ERROR, WARNING, INFO, DEBUG line\n\n");
	
		log ("\nEND OF TEST\n");
							
	}
	
	
	public void commandLogLevel(String command, String param) {
		// With no parameter, reports the current level. Otherwise it matches the parameter against
		// the level names ignoring case, so "warning" sets Warning.
		if (param.Trim(new Char[] {' ', '\t'}) == string.Empty) {
			log("Actual log level: " + llstring[(int)messageThresold]);
			return;
		}
		
		
		bool found = false;
		for (int i=0; i<llstring.Length; i++) {
			if (llstring[i].ToLower() == param.Trim(new Char[] {' ', '\t'}).ToLower()) {
				found = true;
				messageThresold = (ConsoleLogLevel)i;
				log("Log level set to: " + llstring[i]);
				}
			}
		if (!found)
			error("Loglevel not found");
		
	}
	
	public void onUpArrow(Vector3 _coords, EvilGuiComponent _component) {
		// Up moves toward older entries and stops at the oldest; the Count check guards the read
		// when the history is empty.
		bufferIndex = Mathf.Clamp(bufferIndex+=1, 0, commandBuffer.Count-1);
		if (commandBuffer.Count > 0)
			commandLine.setText(commandBuffer[bufferIndex]);
	}
	
	public void onDownArrow(Vector3 _coords, EvilGuiComponent _component) {
		// Down moves toward newer entries but stops at index 0, so it never returns to an empty
		// line.
		bufferIndex = Mathf.Clamp(bufferIndex-=1, 0, commandBuffer.Count-1);
		if (commandBuffer.Count > 0)
			commandLine.setText(commandBuffer[bufferIndex]);
	}

	/// <summary>
	/// Whitelist that onCommand filters typed text against; filled in Awake.
	/// </summary>
	protected static String allowedChars;
}
