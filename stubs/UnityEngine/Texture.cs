// Stand-in for the Unity engine (UnityEngine): Texture and Texture2D (pixels kept in memory; nothing is drawn)
using System;

namespace UnityEngine {
	public class Texture : Object {
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture {
		Color[] pixels;

		/** @brief A texture of that size, every pixel clear (0,0,0,0). */
		public Texture2D(int width, int height) {
			w = width;
			h = height;
			pixels = new Color[width * height];
		}

		/** @brief Coordinates out of the texture wrap around, as the default Repeat mode does. */
		public Color GetPixel(int x, int y) {
			if (pixels.Length == 0) return new Color(0f, 0f, 0f, 0f);
			return pixels[Wrap(y, height) * width + Wrap(x, width)];
		}
		public void SetPixel(int x, int y, Color color) {
			if (pixels.Length > 0) pixels[Wrap(y, height) * width + Wrap(x, width)] = color;
		}
		/** @brief Row by row from the bottom, as in the engine. */
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		/** @brief Takes the size of a PNG or JPEG image; its pixels stay blank (nothing decodes them). */
		public bool LoadImage(byte[] data) {
			int[] size = ImageSize(data);
			if (size[0] == 0) return false;
			w = size[0];
			h = size[1];
			pixels = new Color[w * h];
			return true;
		}

		/** @brief Width and height from a PNG's IHDR or a JPEG's SOF header; 0x0 when neither. */
		static int[] ImageSize(byte[] b) {
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				return new int[] { BigEndian(b, 16, 4), BigEndian(b, 20, 4) };
			if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8) {
				int i = 2;
				while (i + 9 < b.Length && b[i] == 0xFF) {
					byte marker = b[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
						return new int[] { BigEndian(b, i + 7, 2), BigEndian(b, i + 5, 2) };
					i += 2 + BigEndian(b, i + 2, 2);
				}
			}
			return new int[] { 0, 0 };
		}
		static int BigEndian(byte[] b, int at, int count) {
			int v = 0;
			for (int i = 0; i < count; i++) v = (v << 8) | b[at + i];
			return v;
		}

		static int Wrap(int v, int size) { return ((v % size) + size) % size; }

		internal override Object CloneObject(Action<Transform> place) {
			Texture2D t = (Texture2D)base.CloneObject(place);
			t.pixels = (Color[])pixels.Clone();
			return t;
		}
	}
}
