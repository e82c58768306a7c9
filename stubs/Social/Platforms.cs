// Stand-in for the platform-detection plug-in (Platforms, Platform): reports the desktop platform
// the code runs on.
using System;

public enum Platform {
	iPhone,
	Windows,
	OSX,
	Linux
}

public static class Platforms {
	public static Platform platform {
		get {
			if(OperatingSystem.IsWindows()) { return Platform.Windows; }
			if(OperatingSystem.IsMacOS()) { return Platform.OSX; }
			return Platform.Linux;
		}
	}
}
