// Stand-in for the Unity engine (UnityEngine): Material and Shader (properties kept; nothing is drawn)
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		public static int globalMaximumLOD = int.MaxValue;

		/** @brief The shader of that name; the stand-in knows every name it is asked for. */
		public static Shader Find(string name) {
			Shader s;
			if (!found.TryGetValue(name, out s) || !s) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		int queue = -1;

		public Shader shader;

		public Material(Shader shader) {
			this.shader = shader;
		}
		/** @brief A copy of the material's shader and properties. */
		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			floats = new Dictionary<string, float>(source.floats);
			queue = source.queue;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		/** @brief The shader's queue (Geometry, 2000) until one is set. */
		public int renderQueue { get { return queue < 0 ? 2000 : queue; } set { queue = value; } }

		/** @brief White for a color never set, as a shader's default. */
		public Color GetColor(string propertyName) {
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Texture GetTexture(string propertyName) {
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Vector2 GetTextureOffset(string propertyName) {
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

		internal override Object CloneObject(Action<Transform> place) {
			return new Material(this) { name = name + "(Clone)" };
		}
	}
}
