// Stand-in for the Unity engine (UnityEngine): Debug, logs to stdout and to Application.RegisterLogCallback
using System;

namespace UnityEngine {
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug {
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogException(Exception exception) {
			Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
		}
		/** @brief Nothing is drawn: the stand-in has no scene view. */
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static void Write(object message, LogType type) {
			Write(message == null ? "Null" : message.ToString(), type, null);
		}
		static void Write(string text, LogType type, string stackTrace) {
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.LogCallback cb = Application.logCallback;
			if (cb != null) cb(text, stackTrace ?? new System.Diagnostics.StackTrace(3, false).ToString(), type);
		}
	}
}
