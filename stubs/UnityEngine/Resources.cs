// Stand-in for the Unity engine (UnityEngine): Resources, assets read from the Resources folder beside the binaries
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Resources {
		static Dictionary<string, List<string>> index;
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".lua", ".xml", ".json", ".bytes", ".fnt", ".csv", ".html", ".htm", ".yaml" };

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/** @brief Path without extension, '/' separated, lower case -> the files holding it. */
		static Dictionary<string, List<string>> Index {
			get {
				if (index != null) return index;
				index = new Dictionary<string, List<string>>();
				if (!Directory.Exists(Root)) return index;
				List<string> files = new List<string>(Directory.GetFiles(Root, "*", SearchOption.AllDirectories));
				files.Sort(StringComparer.OrdinalIgnoreCase);
				foreach (string file in files) {
					if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
					string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
					string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).ToLowerInvariant();
					if (!index.TryGetValue(key, out List<string> list)) index[key] = list = new List<string>();
					list.Add(file);
				}
				return index;
			}
		}

		static Type AssetType(string file) {
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (Array.IndexOf(textExtensions, ext) >= 0) return typeof(TextAsset);
			switch (ext) {
				case ".png": case ".jpg": case ".jpeg": return typeof(Texture2D);
				case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
				case ".mat": return typeof(Material);
				case ".prefab": return typeof(GameObject);
			}
			return null;
		}

		static Object LoadFile(string file) {
			Object o;
			if (loaded.TryGetValue(file, out o) && o) return o;
			string name = Path.GetFileNameWithoutExtension(file);
			Type t = AssetType(file);
			// This stub reads only text and image files. A .mat gives a material with no shader
			// and a .prefab an object named after the file, without reading either file, whereas
			// Unity loads their saved contents. A sound file is used only for the length
			// SoundLength finds.
			if (t == typeof(TextAsset)) o = new TextAsset(name, File.ReadAllBytes(file));
			else if (t == typeof(Texture2D)) {
				Texture2D tex = new Texture2D(0, 0);
				tex.LoadImage(File.ReadAllBytes(file));
				o = tex;
			}
			else if (t == typeof(AudioClip)) o = new AudioClip { length = SoundLength(File.ReadAllBytes(file)) };
			else if (t == typeof(Material)) o = new Material((Shader)null);
			else if (t == typeof(GameObject)) o = new GameObject(name, true);
			else return null;
			o.name = name;
			loaded[file] = o;
			return o;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/** @brief The asset at that path (any case, no extension) of that type; null when there is none. */
		public static Object Load(string path, Type systemTypeInstance) {
			List<string> files;
			if (!Index.TryGetValue(path.Replace('\\', '/').Trim('/').ToLowerInvariant(), out files)) return null;
			foreach (string file in files) {
				Type t = AssetType(file);
				if (t != null && systemTypeInstance.IsAssignableFrom(t)) return LoadFile(file);
			}
			return null;
		}

		/** @brief Every asset of that type in the folder at that path and below it (or the file at that path). */
		public static Object[] LoadAll(string path, Type systemTypeInstance) {
			string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
			List<Object> found = new List<Object>();
			foreach (KeyValuePair<string, List<string>> e in Index) {
				if (key.Length > 0 && e.Key != key && !e.Key.StartsWith(key + "/")) continue;
				foreach (string file in e.Value) {
					Type t = AssetType(file);
					if (t != null && systemTypeInstance.IsAssignableFrom(t)) found.Add(LoadFile(file));
				}
			}
			return found.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) {
			// Unity frees the asset from memory, but this stub only drops the cache entry. The
			// object stays as it was, and the next Load of that file builds a new one.
			foreach (KeyValuePair<string, Object> e in new List<KeyValuePair<string, Object>>(loaded))
				if (ReferenceEquals(e.Value, assetToUnload)) loaded.Remove(e.Key);
		}
		/** @brief Loaded assets stay cached, so nothing is freed. */
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		internal static void Reset() {
			index = null;
			loaded.Clear();
		}

		/** @brief Seconds of a PCM WAV from its header; 1 s for other sounds. */
		static float SoundLength(byte[] b) {
			if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return 1f;
			int bytesPerSecond = 0;
			for (int i = 12; i + 8 <= b.Length; ) {
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt " && i + 20 <= b.Length) bytesPerSecond = BitConverter.ToInt32(b, i + 16);
				if (id == "data") return bytesPerSecond > 0 ? (float)size / bytesPerSecond : 1f;
				i += 8 + size + (size & 1);
			}
			return 1f;
		}
	}
}
