// Stand-in for the Unity engine (UnityEngine): LayerMask with a fixed table of layer names
using System;

namespace UnityEngine {
	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null, "EvilGui", "Sensors", null, null, "Terreno" };

		/** @brief The layer number of a name, -1 when no layer has it. */
		public static int NameToLayer(string layerName) {
			return layerName == null ? -1 : Array.IndexOf(names, layerName);
		}
	}
}
