/*
 * Holds every easing and advances them once a frame by Time.deltaTime. Easings can be removed
 * all at once or by group, and all paused and resumed together.
 */
using System.Collections.Generic;
using UnityEngine;

public class EasingManager : MonoBehaviour {

	/** @brief One label per EasingType, indexed by its value. */
	public static string[] easingLabels = System.Enum.GetNames(typeof(EasingType));

	static List<Easing> easings = new List<Easing>();
	static bool paused;

	void Awake() {
		removeAllEasings();
		paused = false;
	}

	void Update() {
		if (paused) return;
		// a copy: callbacks add, remove and release queued easings; those start at the next frame
		foreach (Easing e in easings.FindAll(x => !x.waiting))
			if (!e.removed) e.step(Time.deltaTime);
	}

	internal static void add(Easing e) {
		easings.Add(e);
	}

	internal static void remove(Easing e) {
		e.removed = true;
		easings.Remove(e);
	}

	public static void removeAllEasings() {
		foreach (Easing e in easings) e.removed = true;
		easings.Clear();
	}

	public static void removeEasingGroup(string name) {
		foreach (Easing e in easings.FindAll(x => x.group == name)) remove(e);
	}

	public static bool isPaused() {
		return paused;
	}

	public static void togglePause() {
		paused = !paused;
	}
}
