// Stand-in for the Unity engine (UnityEngine): WWW; a file:// URL reads the file at once, any other URL fails with "no network"
using System;
using System.IO;

namespace UnityEngine {
	public class WWW {
		public bool isDone = true;
		public string error;
		public byte[] bytes = new byte[0];

		public WWW(string url) {
			if (!url.StartsWith("file://")) { error = "no network"; return; }
			try { bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
			catch (Exception e) { error = e.Message; }
		}

		/** @brief A texture sized from the downloaded image. */
		public Texture2D texture {
			get {
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
	}
}
