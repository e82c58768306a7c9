// Stand-in for the Unity engine (UnityEngine): Application (quit flag, URLs, data path, log callback)
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		static string _persistentDataPath;

		/** @brief Set by Quit; the start ends its run when it sees it. */
		public static bool quitRequested;
		/** @brief The last URL given to OpenURL. */
		public static string lastOpenedURL;
		public static int targetFrameRate = -1;
		public static bool isPlaying { get { return true; } }
		/** @brief From the culture the process runs in, settable. */
		public static SystemLanguage systemLanguage = CultureLanguage();

		/** @brief Settable; by default $GAME_DATA_PATH, else a folder under the temp folder. */
		public static string persistentDataPath {
			get {
				if (_persistentDataPath == null) {
					string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					_persistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "GameData") : env;
				}
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}

		public static void Quit() { quitRequested = true; }

		public static void OpenURL(string url) {
			lastOpenedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}

		/** @brief One callback at a time, as in Unity 4; null removes it. */
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		/** @brief The stand-in has no scenes: the engine's error for a level not in the build. */
		public static void LoadLevelAdditive(string name) {
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string name) {
			LoadLevelAdditive(name);
			return new AsyncOperation { isDone = true };
		}

		static SystemLanguage CultureLanguage() {
			string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			SystemLanguage l;
			if (lang == "iv" || !Enum.TryParse(new CultureInfo(lang).EnglishName.Split(' ')[0], out l)) return SystemLanguage.Unknown;
			return l;
		}

		internal static void Reset() {
			quitRequested = false;
			lastOpenedURL = null;
			targetFrameRate = -1;
			logCallback = null;
			systemLanguage = CultureLanguage();
		}
	}
}
