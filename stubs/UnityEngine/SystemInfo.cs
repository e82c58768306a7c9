// Stand-in for the Unity engine (UnityEngine): SystemInfo, the machine the stand-in runs on (no graphics device)
using System;
using System.Runtime.InteropServices;

namespace UnityEngine {
	public static class SystemInfo {
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		/// <summary>
		/// Unity gives the CPU model name here, but this stub gives the process architecture name,
		/// such as X64.
		/// </summary>
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		/** @brief Megabytes. */
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string graphicsDeviceVendor { get { return ""; } }
		public static string graphicsDeviceVersion { get { return "Null Device"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static int supportedRenderTargetCount { get { return 0; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsShadows { get { return false; } }
	}

	public static class QualitySettings {
		/** @brief The stand-in has the one quality level 0. */
		public static int GetQualityLevel() { return 0; }
	}
}
