// Stand-in for the Spaghetti node-graph machine plug-in: a panel (node) of a graph.
using System.Collections.Generic;

namespace Spaghetti {
	public class Panel {
		public int miUniqueID;
		internal List<Slot> mSlots = new List<Slot>();
		protected SpaghettiMachine mMachine;
		protected string mType;
		protected Dictionary<string, object> mVariables = new Dictionary<string, object>();

		internal Panel(SpaghettiMachine machine, int id, string type) {
			mMachine = machine;
			miUniqueID = id;
			mType = type;
		}

		public string GetPanelType() {
			return mType;
		}

		public Slot FindSlot(string label) {
			return mSlots.Find(s => s.GetLabel() == label);
		}

		public Slot FindOutputSlot(string label) {
			return mSlots.Find(s => s.mIsOutput && s.GetLabel() == label);
		}

		public Slot[] GetOutputSlots() {
			return mSlots.FindAll(s => s.mIsOutput).ToArray();
		}

		public int GetNumberOfOutputSlots() {
			return GetOutputSlots().Length;
		}

		// The machine's GameObject hears of it through OnPanelActivated / OnPanelDeactivated.
		public void Activate() {
			mMachine.SendMessage("OnPanelActivated", this);
		}

		public void Deactivate() {
			mMachine.SendMessage("OnPanelDeactivated", this);
		}

		public object GetVariable(string name) {
			object v;
			mVariables.TryGetValue(name, out v);
			return v;
		}

		public void SetVariable(string name, object value) {
			mVariables[name] = value;
		}
	}
}
