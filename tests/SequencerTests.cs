/*
 * Runs SequenceManager queues on the Sequencer component and checks, after set numbers of GUI
 * scene steps, which queued states have started or finished, using the shared order list and the
 * objects left in the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Sequences of states run by the Sequencer.
public class SequencerTests {
	readonly EvilGui gui = GuiScene.Build();
	readonly List<string> order = new List<string>();

	public SequencerTests() {
		// xUnit builds a new test class instance for each test, so every test gets a fresh
		// Sequencer object; the last check in the first test looks in its sequences list.
		new GameObject("Sequencer").AddComponent<Sequencer>();
	}

	[Fact]
	public void StatesRunInOrderAndTheEndIsCalled() {
		EvilGuiLabel.create("Menu.start", "Start", 0, 0).gatherClicks = true;	// the game has a clickable before it destroys a component
		Transform box = new GameObject("box").transform;
		SequenceManager seq = new SequenceManager();
		seq.queue(0.5f);
		// This runs after the 0.5 s wait, so Time.time reads 0.5; multiplied by ten, rounded and
		// divided back, it logs "delegate 0.5".
		seq.queue(delegate { order.Add("delegate " + Mathf.Round(Time.time * 10) / 10); });
		seq.queue(Easing.easeFloat(0, 1, 0.5f, EasingType.Linear).setOnEasingStart(() => order.Add("easing")), false);
		seq.queue(new SequenceState_TextTime("Hello", 1.5f));
		seq.queue(new SequenceState_MoveObjectTo(box, new Vector3(30, 0, 0), 9));
		seq.queueEnd(() => order.Add("end"));
		seq.play();
		GuiScene.Step(14);
		Assert.Equal(new[] { "delegate 0.5", "easing" }, order);
		EvilGuiLabel hello = gui.getComponent<EvilGuiLabel>("Hello");
		Assert.Equal("Hello", hello.text);
		GuiScene.Step(20);
		// A destroyed Unity object converts to false, so this checks that the text state removed
		// its label once its 1.5 s had run.
		Assert.False(hello);
		Assert.InRange(box.position.x, 0.1f, 10f);	// early in its 9 s
		GuiScene.Step(90);
		Assert.Equal(new Vector3(30, 0, 0), box.position);
		Assert.Equal(new[] { "delegate 0.5", "easing", "end" }, order);
		Assert.DoesNotContain(seq, Sequencer.sequences);
	}

	[Fact]
	public void PauseHoldsTheSequenceAndATapClosesAnImage() {
		ResourceManager.pooledTextures = new Dictionary<string, Texture2D>();
		float val = 0;
		SequenceManager seq = new SequenceManager();
		seq.queue(Easing.easeFloat(0, 1, 1, EasingType.Linear).setOnEasingProgressFloat((es, v) => val = v), false);
		seq.queue(new SequenceState_ShowImage("Story", "Textures/Gui/skin", "Once upon a time"));
		seq.queueEnd(() => order.Add("end"));
		seq.play();
		GuiScene.Step(5);
		// Pausing freezes the easing: the value read now must not move during the next five steps.
		seq.pause();
		float held = val;
		GuiScene.Step(5);
		Assert.Equal(held, val);
		seq.play();
		GuiScene.Step(10);
		Assert.Equal(1, val);
		Assert.Empty(order);
		// The sequence waits on the image until this tap, as the empty order list just before
		// shows; after the tap the end callback runs.
		GuiScene.Click(100, 100);
		GuiScene.Step(5);
		Assert.Equal(new[] { "end" }, order);
	}
}
