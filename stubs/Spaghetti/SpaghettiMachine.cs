// Stand-in for the Spaghetti node-graph machine plug-in: the machine and its graph loader.
//
// A graph is a text file, one statement a line; blank lines and lines starting with # are skipped:
//   panel ID TYPE              a panel with a whole-number ID, unique in the graph, and its type
//   in LABEL [VALUE]           an input slot of the last panel, with its value
//   out LABEL [VALUE]          an output slot of the last panel
//   link ID LABEL ID LABEL     from an output slot of one panel to a slot of another, both written above
// VALUE is the rest of the line: text, true/false, a number (1.5) or a vector (x,y,z).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Spaghetti {
	public class SpaghettiMachine : MonoBehaviour {
		public MachineType mMachineType;
		protected List<Panel> mPanels = new List<Panel>();

		public void LoadFromTextAsset(TextAsset asset) {
			mPanels = new List<Panel>();
			Panel panel = null;
			foreach (string raw in asset.text.Split('\n')) {
				string line = raw.Trim();
				if (line == "" || line.StartsWith("#"))
					continue;
				string[] w = line.Split(new char[] { ' ', '\t' }, 3, System.StringSplitOptions.RemoveEmptyEntries);
				switch (w[0]) {
				case "panel":
					panel = new Panel(this, int.Parse(w[1], CultureInfo.InvariantCulture), w[2]);
					mPanels.Add(panel);
					break;
				case "in":
				case "out":
					panel.mSlots.Add(new Slot(panel, w[1], w[0] == "out", w.Length > 2 ? w[2].Trim() : ""));
					break;
				case "link":
					string[] to = w[2].Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
					FindPanel(int.Parse(w[1], CultureInfo.InvariantCulture)).FindOutputSlot(to[0]).mLinks.Add(FindPanel(int.Parse(to[1], CultureInfo.InvariantCulture)).FindSlot(to[2]));
					break;
				}
			}
		}

		public Panel FindPanelByType(string type) {
			return mPanels.Find(p => p.GetPanelType() == type);
		}

		protected Panel FindPanel(int id) {
			return mPanels.Find(p => p.miUniqueID == id);
		}
	}
}
