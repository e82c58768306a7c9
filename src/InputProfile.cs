/*
 * Stores named InputEntry bindings keyed by ID, with IDS keeping the order of first registration.
 * Axis and button queries are answered by polling Unity Input with the entry's keys and axis name;
 * an unknown ID yields 0 or false.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

public class InputProfile
{

	Dictionary<String, InputEntry>	keyBindings;
	List<String>					IDS;

	public InputProfile() {

		keyBindings	= new Dictionary<string, InputEntry>();
		IDS			= new List<string>();
	}

	/// <summary>
	/// Registering an existing ID replaces its entry but keeps its original slot in IDS, so IDS
	/// holds no duplicates.
	/// </summary>
	public void registerBinding(InputEntry entry) {

		if (!keyBindings.ContainsKey(entry.ID)) {

			IDS.Add(entry.ID);
		}
		keyBindings[entry.ID] = entry;
	}


	/// <summary>
	/// Enumeration follows the dictionary, not registration order; getBindingsID returns the
	/// ordered list.
	/// </summary>
	public void foreachBinding(keyEnumerationDelegate del) {

		foreach(KeyValuePair<String, InputEntry> entry in keyBindings) {

			del(entry.Key, entry.Value);
		}
	}

	public InputEntry getBindingByID(String id) {

		if (keyBindings.ContainsKey(id)) {

			return keyBindings[id];
		}

		return null;
	}

	public int getBindingsCount() {

		return keyBindings.Count;
	}


	public String[] getBindingsID() {

		return IDS.ToArray();
	}

	public float getAxis(String id) {

		if (!keyBindings.ContainsKey(id)) {

			return 0f;
		}

		// Keys are checked in order: key1 gives 1, key2 gives -1, alt1Key gives 1, alt2Key gives
		// -1. Holding key1 and key2 together returns 1. With no key held, the analog axis is read,
		// negated if invertAxis is set.
		if (Input.GetKey(keyBindings[id].key1)) {

			return 1f;
		}
		if (Input.GetKey(keyBindings[id].key2)) {

			return	-1f;
		}
		if (Input.GetKey(keyBindings[id].alt1Key)) {
			return 1f;
		}
		if (Input.GetKey(keyBindings[id].alt2Key)) {
			return -1f;
		}

		return Input.GetAxis(keyBindings[id].axisMapping) * ((keyBindings[id].invertAxis) ? -1f : 1f);
	}

	public float getProgressive(String id) {
		if (!keyBindings.ContainsKey(id)) {
			
			return 0f;
		}
		
		return Input.GetAxis(keyBindings[id].axisMapping) * ((keyBindings[id].invertAxis) ? -1f : 1f);
	}

	public bool getButton(String id) {

		if (!keyBindings.ContainsKey(id)) {
			
			return false;
		}

		// Button queries consider only key1 and key2; the alternate keys are ignored.
		return Input.GetKey(keyBindings[id].key1) || Input.GetKey(keyBindings[id].key2);
	}

	public bool getButtonDown(String id) {
		
		if (!keyBindings.ContainsKey(id)) {
			
			return false;
		}
		
		return Input.GetKeyDown(keyBindings[id].key1) || Input.GetKeyDown(keyBindings[id].key2);		
	}

	public bool getButtonUp(String id) {
		if (!keyBindings.ContainsKey(id)) {
			
			return false;
		}
		
		return Input.GetKeyUp(keyBindings[id].key1) || Input.GetKeyUp(keyBindings[id].key2);
	}

}
