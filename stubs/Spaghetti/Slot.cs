// Stand-in for the Spaghetti node-graph machine plug-in: a slot of a panel, its value and links.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Spaghetti {
	public class Slot {
		public Panel mParent;
		internal bool mIsOutput;
		internal List<Slot> mLinks = new List<Slot>();
		protected string mLabel;
		protected string mData;

		internal Slot(Panel parent, string label, bool isOutput, string data) {
			mParent = parent;
			mLabel = label;
			mIsOutput = isOutput;
			mData = data;
		}

		public string GetLabel() {
			return mLabel;
		}

		public string GetDataString() {
			return mData;
		}

		public bool GetDataBool() {
			return mData != "" && bool.Parse(mData);
		}

		public float GetDataFloat() {
			return mData == "" ? 0f : float.Parse(mData, CultureInfo.InvariantCulture);
		}

		public Vector3 GetDataVector3() {
			if (mData == "")
				return Vector3.zero;
			string[] v = mData.Split(',');
			return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture));
		}

		public void ActivateConnected() {
			foreach (Slot s in mLinks)
				s.mParent.Activate();
		}

		public List<Slot> GetConnectedSlots() {
			return mLinks;
		}

		public Slot GetConnectedSlot() {
			return mLinks.Count == 0 ? null : mLinks[0];
		}
	}
}
