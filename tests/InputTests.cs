/*
 * Tests the input profile manager's bindings, saving and loading, key learning, InputDirector's
 * focus and the gesture tracker, using the simulated Input and frame clock. The constructor resets
 * frames and points Application.persistentDataPath at a new temporary folder, so saved profiles do
 * not carry between tests. It also empties the gesture queue. Key presses and releases one key,
 * then steps three 0.1 s frames.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Bindings, learning a binding, gestures.
public class InputTests {
	public InputTests() {
		Frames.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("input").FullName;
		GesturesTracker.flushGestures();
	}

	static void Key(KeyCode k) {
		Input.SetKey(k, true);
		Input.SetKey(k, false);
		for (int i = 0; i < 3; i++) Frames.Step(0.1f);
	}

	[Fact]
	public void BindingsAnswerKeysAndAreSavedAndLoaded() {
		InputProfileManager m = new InputProfileManager();
		m.registerBinding(InputEntry.createButton("Fire", KeyCode.A, KeyCode.B));
		m.registerBinding(InputEntry.createAxis("Walk", JoyAxis.Joy1Axis2, KeyCode.D, KeyCode.Q, true));
		Input.SetKey(KeyCode.B, true);
		Input.SetAxis("Joy1 Axis2", 0.5f);
		Frames.Step(0.1f);
		Assert.True(m.getButtonDown("Fire"));
		// The axis was registered with its last argument true, and the 0.5 on Joy1 Axis2 reads
		// back negated.
		Assert.Equal(-0.5f, m.getAxis("Walk"));
		m.saveProfile("p1");

		InputProfileManager again = new InputProfileManager();
		again.registerBinding(InputEntry.createButton("Fire", KeyCode.X, KeyCode.Y));
		again.registerBinding(InputEntry.createButton("Jump", KeyCode.J, KeyCode.None));	// nothing saved for it
		// Loading a profile that was never saved keeps the registered keys.
		again.loadProfile("missing");
		Assert.Equal(KeyCode.X, again.currentProfile.getBindingByID("Fire").key1);
		again.loadProfile("p1");
		// Fire takes its saved keys from p1.
		Assert.Equal(KeyCode.B, again.currentProfile.getBindingByID("Fire").key2);
		// B is still held from above, so the loaded binding reads it as down.
		Assert.True(again.getButton("Fire"));
	}

	[Fact]
	public void LearningEndsDeniesUsedKeysAndEscapeAborts() {
		InputProfileManager m = new InputProfileManager();
		m.registerBinding(InputEntry.createButton("Fire", KeyCode.A, KeyCode.B));
		m.registerBinding(InputEntry.createButton("Jump", KeyCode.C, KeyCode.None));
		List<LearningPass> passes = new List<LearningPass>();
		List<KeyCode> denied = new List<KeyCode>();
		// Records every learning pass in the order it arrives.
		m.onLearningPass += (pass, binding) => { passes.Add(pass.pass); return true; };
		m.onLearningInvalidKey += k => denied.Add(k);

		m.learnBinding("Fire", LearnDevice.keyboard);
		Frames.Step(0.1f);
		Key(KeyCode.K);
		// One key ends learning with a learnKey pass, then learningEnded, and no InputLearning
		// object is left.
		Assert.Equal(new[] { LearningPass.learnKey, LearningPass.learningEnded }, passes);
		Assert.Equal(KeyCode.K, m.currentProfile.getBindingByID("Fire").key1);
		Assert.Null(GameObject.Find("InputLearning"));

		m.learnBinding("Jump", LearnDevice.keyboard);
		Key(KeyCode.K);
		// K already belongs to Fire, so learning Jump refuses it and reports it as invalid.
		Assert.Equal(new[] { KeyCode.K }, denied);
		Key(KeyCode.Escape);
		Assert.Equal(LearningPass.learningAborted, passes[passes.Count - 1]);
		// Escape aborts the learning, and Jump keeps its old key C.
		Assert.Equal(KeyCode.C, m.currentProfile.getBindingByID("Jump").key1);
		Assert.Null(GameObject.Find("InputLearning"));

		m.learnBinding("Fire", LearnDevice.keyboard);
		m.learnBinding("Jump", LearnDevice.keyboard);	// a second learning asked before the first ends
		Key(KeyCode.L);
		int seen = passes.Count;
		Key(KeyCode.Escape);	// no learning left to abort
		// Escape adds no pass, so no learning was still running after L.
		Assert.Equal(seen, passes.Count);
	}

	[Fact]
	public void InputDirectorPassesInputUntilAFocusIsTaken() {
		// focus is static, so it is cleared before and after the test to leave other tests
		// unaffected.
		InputDirector.focus = null;
		Input.SetKey(KeyCode.A, true);
		Frames.Step(0.1f);
		Assert.True(InputDirector.getKey("EvilGuiText_name", KeyCode.A));
		InputDirector.getFocus("EvilGuiText_other");
		// Once another caller holds the focus, reading keys under any other name gives false.
		Assert.False(InputDirector.getKey("EvilGuiText_name", KeyCode.A));
		InputDirector.releaseFocus("EvilGuiText_other");
		InputDirector.focus = null;
	}

	/// <summary>
	/// Drains the tracker's queue, so each call returns only the gestures made since the last one.
	/// </summary>
	static List<GestureType> Gestures() {
		List<GestureType> got = new List<GestureType>();
		while (GesturesTracker.gestureAvailable()) got.Add(GesturesTracker.getGesture().GestureType);
		return got;
	}

	/// <summary>
	/// Moves the pointer, sets the left button only when a value is given, then steps one frame of
	/// dt.
	/// </summary>
	static void Mouse(float x, float y, bool? button = null, float dt = 0.05f) {
		Input.SetMousePosition(new Vector3(x, y, 0));
		if (button.HasValue) Input.SetMouseButton(0, button.Value);
		Frames.Step(dt);
	}

	[Fact]
	public void GesturesTapDoubleTapHoldDragAndFlick() {
		new GameObject("gestures").AddComponent<GesturesTracker>();
		Mouse(100, 100);
		Mouse(100, 100, true);
		Mouse(100, 100, false);
		Assert.Equal(new[] { GestureType.Begin, GestureType.Tap }, Gestures());
		Mouse(100, 100, true);
		Mouse(100, 100, false);
		// A second press and release soon after the tap make a double tap.
		Assert.Equal(new[] { GestureType.Begin, GestureType.DoubleTap }, Gestures());
		// Two idle seconds keep the next press from pairing with the earlier taps.
		Frames.Step(2);
		Mouse(100, 100, true);
		// Holding the button still for 1.1 s produces a Hold.
		Mouse(100, 100, null, 1.1f);
		Mouse(100, 100, false);
		Assert.Contains(GestureType.Hold, Gestures());
		Frames.Step(2);
		Mouse(100, 100, true);
		Mouse(140, 100);
		Mouse(300, 100, false);
		// Moving 40 px and then 160 px during a press gives two FreeDrag gestures. Releasing after
		// the fast last move ends with DragComplete and then Flick.
		Assert.Equal(new[] { GestureType.Begin, GestureType.FreeDrag, GestureType.FreeDrag, GestureType.DragComplete, GestureType.Flick }, Gestures());
	}
}
