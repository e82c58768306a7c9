/*
 * Tests that EvilPlayerPrefs values persist across simulated runs. The constructor points
 * persistentDataPath at a temporary folder, wires a FileLogger for all modes and calls newRun, so
 * the next access reloads from disk. Values set in one run must come back after newRun, and a
 * truncated file must be logged and replaced on the next write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PrefsTests : IDisposable {
	string dir = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
	FileLogger log;

	public PrefsTests() {
		Frames.Reset();
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		GameObject profile = new GameObject("profile");
		log = LogScene.Logger<FileLogger>(profile, true, true, true, true);
		log.fileName = Path.Combine(dir, "prefs.log");
		LogScene.Make(false, profile);
		newRun();
	}

	public void Dispose() {
		newRun();
		Frames.Reset();
		Application.persistentDataPath = null;
		Directory.Delete(dir, true);
	}

	// What a new run of the program starts with: nothing read yet.
	static void newRun() {
		typeof(EvilPlayerPrefs).GetField("alreadyRead", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		EvilPlayerPrefs.data = new Dictionary<string, string>();
	}

	[Fact]
	public void ValuesWrittenInOneRunAreReadBackInTheNext() {
		// Missing keys read as the empty string and 0, and the absent file is reported in the log.
		Assert.Equal("", EvilPlayerPrefs.GetString("name"));
		Assert.Equal(0, EvilPlayerPrefs.GetInt("music"));
		Assert.Contains("FILE DO NOT EXISTS", LogScene.Read(log.fileName));

		// The embedded quotes check that the value survives the file format unchanged.
		EvilPlayerPrefs.SetString("name", "Ann \"A\"");
		EvilPlayerPrefs.SetInt("music", 7);
		EvilPlayerPrefs.SetFloat("speed", 1.5f);
		EvilPlayerPrefs.SetString("gone", "x");
		EvilPlayerPrefs.DeleteKey("gone");
		// The file exists right after the setters, with no separate save call.
		Assert.True(File.Exists(Path.Combine(dir, "JalvaVo_Default")));

		newRun();
		Assert.Equal("Ann \"A\"", EvilPlayerPrefs.GetString("name"));
		Assert.Equal(7, EvilPlayerPrefs.GetInt("music"));
		Assert.Equal(1.5f, EvilPlayerPrefs.GetFloat("speed"));
		Assert.True(EvilPlayerPrefs.HasKey("name"));
		Assert.False(EvilPlayerPrefs.HasKey("gone"));

		// DeleteAll must reach the file too, because the reload after newRun finds neither key.
		EvilPlayerPrefs.DeleteAll();
		newRun();
		Assert.False(EvilPlayerPrefs.HasKey("name"));
		Assert.Equal(0f, EvilPlayerPrefs.GetFloat("speed"));
	}

	[Fact]
	public void AnUnreadableFileIsLoggedAndWrittenAnew() {
		// A file cut off in the middle of a value.
		File.WriteAllText(Path.Combine(dir, "JalvaVo_Default"), "{\"mus_vol\":\"0.");
		Assert.Equal(0f, EvilPlayerPrefs.GetFloat("mus_vol"));
		Assert.Contains("EvilPlayerPrefs: unreadable file", LogScene.Read(log.fileName));
		// Writing after the failed read replaces the bad file, so the next run reads the new
		// value.
		EvilPlayerPrefs.SetInt("music", 7);
		newRun();
		Assert.Equal(7, EvilPlayerPrefs.GetInt("music"));
	}
}
