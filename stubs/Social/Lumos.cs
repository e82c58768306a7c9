// Stand-in for the analytics plug-in (Lumos): logs each event it is given; nothing is sent.
using UnityEngine;

public static class Lumos {
	public static void Event(string _name) {
		Debug.Log("Lumos.Event " + _name);
	}

	public static void Event(string _name, bool _flag) {
		Debug.Log("Lumos.Event " + _name + " " + _flag);
	}
}
