/*
 * Exercises the logging pipeline from end to end. Each test puts one or more GenericLogger
 * components on a profile GameObject and hands that profile to an EvilLogger through
 * LogScene.Make. It then sends messages through EvilLogger.log or Debug. Finally it checks what
 * each logger produced: a file, a socket listener, the Unity log callback or the drawn GUI. Each
 * test instance gets its own temporary folder for log files, and the constructor and Dispose reset
 * Frames and clear the log callback so that one test's state does not reach the next.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

// The scene's EvilLogger with a logging profile holding the given loggers (set up before Awake).
static class LogScene {
	/// <summary>
	/// The object is deactivated before the component is added, so redirection and the profile are
	/// already set when Awake runs on reactivation; on an active object Awake would run inside
	/// AddComponent, before these assignments.
	/// </summary>
	public static void Make(bool redirect, GameObject profile) {
		GameObject go = new GameObject("EvilLogger");
		go.SetActive(false);
		EvilLogger l = go.AddComponent<EvilLogger>();
		l.DebugLogRedirection = redirect;
		l.loggingProfile = profile.transform;
		go.SetActive(true);
	}

	/// <summary>
	/// Adds the logger to the profile object and sets its flags in the order info, debug, warning,
	/// error; the caller keeps the returned component to set further fields such as a file name or
	/// port.
	/// </summary>
	public static T Logger<T>(GameObject profile, bool info, bool debug, bool warning, bool error) where T : GenericLogger {
		T g = profile.AddComponent<T>();
		g.logInfo = info; g.logDebug = debug; g.logWarning = warning; g.logError = error;
		return g;
	}

	/// <summary>
	/// FileShare.ReadWrite lets the file be read while the FileLogger may still have it open for
	/// writing.
	/// </summary>
	public static string Read(string path) {
		using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
		using (StreamReader r = new StreamReader(f)) {
			return r.ReadToEnd();
		}
	}
}

public class LoggingTests : IDisposable {
	/// <summary>
	/// A GUID-named folder per test instance, so tests don't share log files.
	/// </summary>
	string dir = Path.Combine(Path.GetTempPath(), "logtests-" + Guid.NewGuid().ToString("N"));

	public LoggingTests() {
		Frames.Reset();
		Directory.CreateDirectory(dir);
	}

	public void Dispose() {
		// Removes any callback a test registered, so Debug output from later tests doesn't keep
		// appending to a finished test's StringBuilder.
		Application.RegisterLogCallback(null);
		Frames.Reset();
		Directory.Delete(dir, true);
	}

	FileLogger fileLogger(GameObject profile, string name, bool info, bool debug, bool warning, bool error) {
		FileLogger f = LogScene.Logger<FileLogger>(profile, info, debug, warning, error);
		f.fileName = Path.Combine(dir, name);
		return f;
	}

	[Fact]
	public void EachLoggerGetsOnlyTheModesItsFlagsAcceptAndAppends() {
		// Existing content in the error file checks that the FileLogger appends rather than
		// overwrites.
		File.WriteAllText(Path.Combine(dir, "errors.log"), "earlier\n");
		GameObject profile = new GameObject("profile");
		FileLogger errors = fileLogger(profile, "errors.log", false, false, false, true);
		FileLogger infoDebug = fileLogger(profile, "infodebug.log", true, true, false, false);
		LogScene.Make(false, profile);

		EvilLogger.log("i");
		EvilLogger.log("d", LogMode.debug);
		EvilLogger.log("w", LogMode.warning);
		EvilLogger.log("e", LogMode.error);
		// The system info is expected only in the info/debug file, as INFO lines beginning with
		// Platform and containing RenderTargets; the error-only file receives none of it.
		EvilLogger.logSystemInfo();

		Assert.Equal("earlier\n[ERROR]\t\te\n", LogScene.Read(errors.fileName));
		string both = LogScene.Read(infoDebug.fileName);
		Assert.StartsWith("[INFO]\t\ti\n[DEBUG]\t\td\n[INFO]\t\tPlatform: ", both);
		Assert.Contains("\nRenderTargets: ", both);
	}

	[Fact]
	public void WithoutALoggerOrItsProfileMessagesAreDropped() {
		// There are no assertions: the test passes as long as logging with no EvilLogger in the
		// scene, and then with one whose loggingProfile is unset, throws nothing.
		EvilLogger.log("no logger in the scene");
		new GameObject("EvilLogger").AddComponent<EvilLogger>();
		EvilLogger.log("no logging profile", LogMode.error);
	}

	[Fact]
	public void DebugLogIsRedirectedWhenAsked() {
		GameObject profile = new GameObject("profile");
		FileLogger f = fileLogger(profile, "redirect.log", true, true, true, true);
		LogScene.Make(true, profile);

		// With redirection on, Debug.Log, LogWarning and LogError are expected as info, warning
		// and error lines, in the same format EvilLogger.log produces.
		Debug.Log("plain");
		Debug.LogWarning("careful");
		Debug.LogError("bad");

		Assert.Equal("[INFO]\t\tplain\n[WARNING]\t\tcareful\n[ERROR]\t\tbad\n", LogScene.Read(f.fileName));
	}

	[Fact]
	public void SocketLoggerSendsColouredLinesToAListener() {
		// Port 0 lets the operating system pick a free port, which is read back from
		// LocalEndpoint.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try {
			GameObject profile = new GameObject("profile");
			SocketLogger s = LogScene.Logger<SocketLogger>(profile, true, false, false, true);
			s.ipAddress = "127.0.0.1";
			s.port = ((IPEndPoint)listener.LocalEndpoint).Port;
			LogScene.Make(false, profile);

			EvilLogger.log("hello");
			// The debug message must be filtered out, because this logger's debug flag is false.
			EvilLogger.log("hidden", LogMode.debug);
			EvilLogger.log("bad", LogMode.error);
			// The expected STOP line only comes after this destroy, and ReadToEnd below returns
			// only once the connection is closed.
			UnityEngine.Object.DestroyImmediate(profile);

			// Accepting after the messages were sent still works, because the connection waits in
			// the listener's backlog; the 5 second limits keep a stuck logger from hanging the
			// test.
			var accept = listener.AcceptTcpClientAsync();
			Assert.True(accept.Wait(5000));
			using (TcpClient client = accept.Result) {
				client.ReceiveTimeout = 5000;
				string got = new StreamReader(client.GetStream(), Encoding.UTF8).ReadToEnd();
				// Every piece of output, the start banner and the uncoloured STOP line included,
				// must end with this same marker.
				string end = "\x1B[0;37;40m|!&";
				Assert.Equal(
					"\x1B[1;31;40mEvil" + end + "\x1B[1;33;40mSocket" + end + "\x1B[1;37;40mLogger" + end + "\x1B[1;36;40m-START-" + end +
					"\x1B[1;37;40mhello" + end + "\x1B[1;31;40mbad" + end + "EvilSocketLogger -STOP-" + end, got);
			}
		} finally {
			listener.Stop();
		}
	}

	[Fact]
	public void SocketLoggerWithNoListenerLogsAnErrorAndGoesOn() {
		// The listener is started and stopped only to obtain a port on which nothing listens.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		StringBuilder seen = new StringBuilder();
		Application.RegisterLogCallback((text, stack, type) => seen.Append(type + " " + text + "\n"));

		GameObject profile = new GameObject("profile");
		SocketLogger s = LogScene.Logger<SocketLogger>(profile, true, true, true, true);
		s.ipAddress = "127.0.0.1";
		s.port = port;
		LogScene.Make(false, profile);

		EvilLogger.log("lost");
		// Two errors are expected: one for the failed connect during setup and one for the failed
		// send of "lost". The test then simply finishes, showing that neither failure throws.
		Assert.Equal("Error Socket Logger: can't connect to 127.0.0.1:" + port + "\nError Socket Logger: send error\n", seen.ToString());
	}

	[Fact]
	public void ConsoleLoggerWritesThroughDebugByLevel() {
		StringBuilder seen = new StringBuilder();
		Application.RegisterLogCallback((text, stack, type) => seen.Append(type + " " + text + "\n"));
		GameObject profile = new GameObject("profile");
		LogScene.Logger<ConsoleLogger>(profile, true, true, true, true);
		LogScene.Make(false, profile);

		EvilLogger.log("i");
		EvilLogger.log("d", LogMode.debug);
		EvilLogger.log("w", LogMode.warning);
		EvilLogger.log("e", LogMode.error);

		// The callback's type names show each mode mapped to a Debug level, with debug going to
		// plain Log.
		Assert.Equal("Log i\nLog d\nWarning w\nError e\n", seen.ToString());
	}

	[Fact]
	public void OnScreenLoggerShowsItsLastLinesInAWindow() {
		GameObject profile = new GameObject("profile");
		OnScreenLogger o = LogScene.Logger<OnScreenLogger>(profile, true, true, true, true);
		// A two-line buffer, so of the five messages only the last two remain.
		o.lineBuffer = 2;
		LogScene.Make(false, profile);
		for (int i = 1; i <= 5; i++) {
			// Casting 1, 2, 3, 0, 1 to LogMode spreads the messages over several modes; all four
			// flags are on, so none of them is filtered.
			EvilLogger.log("line" + i, (LogMode)(i % 4));
		}

		// One frame step runs the GUI pass, which should draw the window and then one label per
		// buffered line.
		Frames.Step(.02f);

		Assert.Equal(new[] { "Window Log", "Label line4", "Label line5" }, GUI.drawn.ConvertAll(d => d.kind + " " + d.text));
	}

	/// <summary>
	/// Clicks a drawn control at its centre. GUI rects are measured from the top and mouse
	/// positions from the bottom, hence Screen.height minus y. Press and release each get their own
	/// frame so the control sees both.
	/// </summary>
	static void click(string kind, string text) {
		GUI.Drawn d = GUI.drawn.Find(x => x.kind == kind && x.text == text);
		Input.SetMousePosition(new Vector3(d.rect.center.x, Screen.height - d.rect.center.y, 0));
		Input.SetMouseButton(0, true);
		Frames.Step(.02f);
		Input.SetMouseButton(0, false);
		Frames.Step(.02f);
	}

	[Fact]
	public void LoggerTestWindowLogsTheTypedTextAtTheChosenMode() {
		GameObject profile = new GameObject("profile");
		FileLogger f = fileLogger(profile, "window.log", false, true, false, true);
		LogScene.Make(false, profile);
		new GameObject("test").AddComponent<LoggerTest>();
		Frames.Step(.02f);

		// Focuses the field, which starts with "log me!"; the backspace in the typed string
		// removes the "!" before " now" is appended.
		click("TextField", "log me!");
		Input.AddInputString("\b now");
		Frames.Step(.02f);
		click("Button", "Error");
		click("Button", "Debug");
		// Only the Error and Debug clicks reach the file; the Info click is dropped because the
		// logger's info flag is false.
		click("Button", "Info");

		Assert.Equal("[ERROR]\t\tlog me now\n[DEBUG]\t\tlog me now\n", LogScene.Read(f.fileName));
	}

	[Fact]
	public void EvilConsoleLoggerWritesAcceptedModesToTheConsole() {
		// The Console is configured while inactive so that showConsole and toggleKey are set
		// before its Awake.
		EvilGui gui = GuiScene.Build();
		GameObject go = new GameObject("Console");
		go.SetActive(false);
		Console console = go.AddComponent<Console>();
		console.showConsole = true;
		console.toggleKey = KeyCode.F1;
		go.SetActive(true);
		GameObject profile = new GameObject("profile");
		LogScene.Logger<EvilConsoleLogger>(profile, true, false, true, true);
		LogScene.Make(false, profile);
		// The messages are logged at the DebugMessage level and displayed at Info; the missing "d"
		// line matches the logger's debug flag being false.
		Console.setLogLevel(ConsoleLogLevel.DebugMessage);
		EvilLogger.log("i");
		EvilLogger.log("d", LogMode.debug);
		EvilLogger.log("w", LogMode.warning);
		EvilLogger.log("e", LogMode.error);
		Console.setLogLevel(ConsoleLogLevel.Info);
		// F1 is pressed and released to toggle the console, and three GUI steps let it lay out its
		// label before the text is read.
		Input.SetKey(KeyCode.F1, true);
		Input.SetKey(KeyCode.F1, false);
		GuiScene.Step(3);
		Assert.Equal("[INFO] i\n[WARNING] w\n[ERROR] e\n", gui.getComponent<EvilGuiLabel>("Label").text);
	}
}
