// Stand-in for the Unity engine (UnityEngine): TextAsset, a text or binary file loaded by Resources
using System.IO;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		readonly byte[] data;

		internal TextAsset(string name, byte[] data) {
			this.name = name;
			this.data = data;
		}

		/** @brief Decoded as UTF-8, or as the byte order mark says. */
		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
		public override string ToString() { return text; }
	}
}
