// Stand-in for the Unity engine (UnityEngine): LayerMask with a fixed table of layer names
using System;

namespace UnityEngine {
	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null, "EvilGui", "Sensors", "Terreno" };

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.value = intVal; return m; }

		/** @brief The layer number of a name, -1 when no layer has it. */
		public static int NameToLayer(string layerName) {
			return layerName == null ? -1 : Array.IndexOf(names, layerName);
		}

		public static string LayerToName(int layer) {
			return layer >= 0 && layer < names.Length && names[layer] != null ? names[layer] : "";
		}
	}
}
