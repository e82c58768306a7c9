/*
 * Drives easings frame by frame with Frames.Step and checks what their callbacks and targets show:
 * curve values, delays, queues, loops, groups, pausing, transform moves and the demo components
 * built on them. The constructor gives each test a fresh frame clock and an EasingManager. Run
 * steps a number of equal frames, 0.25 s each unless told otherwise. Most steps land on clean
 * fractions of a duration, so values can be compared exactly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The easing library, its demos and PathScript.
public class EasingTests {
	/// <summary>
	/// xUnit builds a new instance for every test, so this setup runs before each one.
	/// </summary>
	public EasingTests() {
		Frames.Reset();
		new GameObject("Easings").AddComponent<EasingManager>();
	}

	static void Run(int frames, float dt = 0.25f) {
		for (int i = 0; i < frames; i++) Frames.Step(dt);
	}

	[Fact]
	public void FloatEaseReportsCurveValuesAndCompletesOnce() {
		List<float> lin = new List<float>(), cub = new List<float>();
		int done = 0;
		Easing.easeFloat(0, 10, 1, EasingType.Linear).setOnEasingProgressFloat((es, v) => lin.Add(v)).setOnEasingComplete(() => done++);
		Easing.easeFloat(0, 10, 1, EasingType.InCubic).setOnEasingProgressFloat(delegate(Easing es, float v) { cub.Add(v); });
		// Six frames of 0.25 s cover 1.5 s, yet the linear ease reports only four values (2.5, 5,
		// 7.5, 10) and completes once, so nothing is reported after its end.
		Run(6);
		Assert.Equal(new float[] { 2.5f, 5, 7.5f, 10 }, lin);
		// cub[1] is the value at 0.5 s: 10 · 0.5³ = 1.25.
		Assert.Equal(1.25f, cub[1], 4);
		Assert.Equal(1, done);
	}

	[Fact]
	public void EveryTypeStartsAtFromAndEndsExactlyAtTo() {
		foreach (EasingType t in Enum.GetValues(typeof(EasingType))) {
			List<Vector3> seen = new List<Vector3>();
			Easing.easeVector3(Vector3.zero, new Vector3(4, 8, 0), 1, t).setOnEasingProgressVector3((es, v) => seen.Add(v));
			// One tiny step samples each curve near its start. Two 0.6 s steps then carry it past
			// the 1 s duration, where the last report must be exactly the target.
			Run(1, 0.001f);
			Run(2, 0.6f);
			Assert.True(seen[0].magnitude < 0.1f, t + " starts at " + seen[0]);
			Assert.Equal(new Vector3(4, 8, 0), seen[seen.Count - 1]);
		}
	}

	[Fact]
	public void CurveShapes() {
		// Sample runs one frame of the given length on a 0 to 10, 1 s ease. OutCubic at 0.5 gives
		// 10 · (1 − 0.5³) = 8.75. The Back and Elastic types are only checked for going below 0 or
		// above 10.
		Assert.Equal(8.75f, Sample(EasingType.OutCubic, 0.5f), 3);
		Assert.Equal(5f, Sample(EasingType.InOutCubic, 0.5f), 3);
		Assert.True(Sample(EasingType.BackInCubic, 0.3f) < 0);
		Assert.True(Sample(EasingType.OutBackCubic, 0.7f) > 10);
		Assert.True(Sample(EasingType.OutElasticBig, 0.25f) > 10);
	}

	static float Sample(EasingType t, float at) {
		// Clears the easings of earlier calls so only this ease writes got.
		EasingManager.removeAllEasings();
		float got = float.NaN;
		Easing.easeFloat(0, 10, 1, t).setOnEasingProgressFloat((es, v) => got = v);
		Frames.Step(at);
		return got;
	}

	[Fact]
	public void DelayStartsLaterAndNewEasingCompletesNextFrame() {
		List<float> seen = new List<float>();
		bool started = false, bare = false;
		Easing.easeFloat(0, 1, 1, EasingType.Linear).setDelay(0.5f).setOnEasingStart(() => started = true)
			.setOnEasingProgressFloat((es, v) => seen.Add(v));
		new Easing().setOnEasingComplete(delegate { bare = true; });
		// The bare Easing completes in the first frame, while the delayed one has not started 0.25
		// s into its 0.5 s delay.
		Run(1);
		Assert.True(bare);
		Assert.False(started);
		Run(2);
		Assert.True(started);
		// Progress counts from the end of the delay: it reports 0 at 0.5 s and 0.25 one frame
		// later, at 0.75 s.
		Assert.Equal(new float[] { 0, 0.25f }, seen);
	}

	[Fact]
	public void QueuedEasingsRunOneAfterAnother() {
		List<string> order = new List<string>();
		Easing a = Easing.easeFloat(0, 1, 0.5f, EasingType.Linear).setOnEasingComplete(() => order.Add("a"));
		Easing b = Easing.easeFloat(0, 1, 0.5f, EasingType.Linear).setOnEasingStart(() => order.Add("b start")).setOnEasingComplete(() => order.Add("b"));
		Easing c = Easing.easeFloat(0, 1, 0.5f, EasingType.Linear).setOnEasingComplete(() => order.Add("c"));
		a.queueEasing(b).queueEasing(c);
		// Two frames reach a's 0.5 s duration, but b's start is not yet seen, so b begins in a
		// later frame than the one that finished a.
		Run(2);
		Assert.Equal(new[] { "a" }, order);
		Run(6);
		Assert.Equal(new[] { "a", "b start", "b", "c" }, order);
	}

	[Fact]
	public void LoopRestartsAndPingPongTurnsBack() {
		int turns = 0;
		List<float> loop = new List<float>(), ping = new List<float>();
		Easing.easeFloat(0, 1, 0.5f, EasingType.Linear).loopMe(EasingLoopType.Loop).setOnEasingComplete(() => turns++)
			.setOnEasingProgressFloat((es, v) => loop.Add(v));
		Easing.easeFloat(0, 1, 0.5f, EasingType.Linear).loopMe(EasingLoopType.PingPong).setOnEasingProgressFloat((es, v) => ping.Add(v));
		Run(6);
		// With 0.5 s per turn and 0.25 s frames, six frames make three turns, and the complete
		// callback fires on each. Loop jumps back to 0, so 0.5 and 1 repeat, while PingPong runs
		// back down through 0.5 to 0.
		Assert.Equal(3, turns);
		Assert.Equal(new float[] { 0.5f, 1, 0.5f, 1, 0.5f, 1 }, loop);
		Assert.Equal(new float[] { 0.5f, 1, 0.5f, 0, 0.5f, 1 }, ping);
	}

	[Fact]
	public void GroupsRemoveAndPauseStops() {
		int a = 0, b = 0;
		Easing.easeFloat(0, 1, 5, EasingType.Linear, "unit1").setOnEasingProgressFloat((es, v) => a++);
		Easing single = Easing.easeFloat(0, 1, 5, EasingType.Linear).setOnEasingProgressFloat((es, v) => b++);
		Run(1);
		EasingManager.removeEasingGroup("unit1");
		single.pause();
		// After its group is removed and single is paused, neither counter moves in this frame.
		Run(1);
		Assert.Equal(1, a);
		Assert.Equal(1, b);
		single.play();
		// The manager-wide pause holds single even though single was just played. Toggling it
		// again resumes single.
		EasingManager.togglePause();
		Assert.True(EasingManager.isPaused());
		Run(1);
		Assert.Equal(1, b);
		EasingManager.togglePause();
		Run(1);
		Assert.Equal(2, b);
		EasingManager.removeAllEasings();
		Run(1);
		Assert.Equal(2, b);
	}

	[Fact]
	public void TransformEasingsMoveRotateAndFaceTheWay() {
		Transform t = new GameObject("mover").transform;
		t.position = new Vector3(1, 0, 0);
		Easing.moveTo(t, new Vector3(1, 4, 0), 1, EasingType.Linear).setDelay(0.25f);
		t.position = new Vector3(2, 0, 0);
		// The start is taken when the 0.25 s delay ends, which is after the position changed to
		// (2, 0, 0). 0.5 s into the 1 s move puts the transform halfway to (1, 4, 0), at (1.5, 2,
		// 0).
		Run(3);
		Assert.Equal(new Vector3(1.5f, 2, 0), t.position);
		Transform r = new GameObject("rot").transform;
		Easing.rotateTo(r, Quaternion.Euler(0, 90, 0), 1, EasingType.Linear);
		Run(2);
		// Two frames make 0.5 s, half of the 90° turn.
		Assert.Equal(45, r.rotation.eulerAngles.y, 2);
		Transform p = new GameObject("path").transform;
		Easing.easeToPosition(p, Vector3.zero, new Vector3(0, 0, 8), 1, EasingType.Linear).alignPathWithSpeed(true);
		Run(1);
		// One 0.25 s frame covers a quarter of the 8 units along z, and alignPathWithSpeed turns
		// forward along the motion.
		Assert.Equal(new Vector3(0, 0, 2), p.position);
		Assert.Equal(new Vector3(0, 0, 1), p.forward);
	}

	[Fact]
	public void ChainedEasingsAndMoverDemos() {
		GameObject go = new GameObject("demo");
		go.AddComponent<ChainedEasings>().targetObject = go.transform;
		// Twelve 1 s frames let the whole chain finish before its end pose is checked.
		Run(12, 1);
		Assert.True(Vector3.Distance(new Vector3(3, 3, 0), go.transform.position) < 0.001f);
		Assert.Equal(280, go.transform.rotation.eulerAngles.y, 1);

		Easing_Mover_FromTo mover = new GameObject("mover").AddComponent<Easing_Mover_FromTo>();
		mover.from = Vector3.zero;
		mover.to = new Vector3(0, 0, 10);
		mover.duration = 1;
		mover.startDelay = 0.5f;
		mover.easingFunction = EasingType.Linear;
		mover.EaseMe();
		Run(3);
		// 0.75 s minus the 0.5 s start delay is a quarter of the 1 s move: 10 · 0.25 = 2.5.
		Assert.Equal(new Vector3(0, 0, 2.5f), mover.transform.position);
	}

	[Fact]
	public void AllEasingsButtonStartsTheChosenEasing() {
		GameObject go = new GameObject("all");
		AllEasings all = go.AddComponent<AllEasings>();
		all.obj = new GameObject("ball").transform;
		Run(1);
		GUI.Drawn button = GUI.drawn.Find(d => d.kind == "Button" && d.text == "InQuadratic");
		// The buttons drawn leave out the None and SplinePath types.
		Assert.DoesNotContain(GUI.drawn, d => d.text == "None" || d.text == "SplinePath");
		// GUI rects count y from the top and the mouse counts it from the bottom, so the button's
		// centre y is flipped against Screen.height.
		Input.SetMousePosition(new Vector3(button.rect.center.x, Screen.height - button.rect.center.y, 0));
		Input.SetMouseButton(0, true);
		Input.SetMouseButton(0, false);
		Run(2);
		Run(1, 0.5f);
		Assert.Equal(5 * 0.25f, all.obj.position.y, 3);
	}

	[Fact]
	public void PathControllerScrubsPathScripts() {
		PathScript path = new GameObject("path").AddComponent<PathScript>();
		foreach (Vector3 v in new[] { Vector3.zero, new Vector3(4, 0, 0), new Vector3(8, 0, 0) }) {
			Transform node = new GameObject("node").transform;
			node.position = v;
			path.path.Add(node);
		}
		path.easingTime = 2;
		path.delay = 1;
		PathController ctl = new GameObject("ctl").AddComponent<PathController>();
		ctl.paths = new[] { path };
		ctl.drawAlways = true;
		ctl.masterHandle = 2;
		Run(2);
		// Handle 2 is 1 s past the 1 s delay, which is half of easingTime 2, and matches the
		// middle node (4, 0, 0).
		Assert.Equal(new Vector3(4, 0, 0), path.transform.position);
		ctl.masterHandle = 10;
		Run(2);
		// A handle of 10 is pulled back to 3, delay plus easingTime, and the path sits on its last
		// node.
		Assert.Equal(3, ctl.masterHandle);
		Assert.Equal(new Vector3(8, 0, 0), path.transform.position);
	}
}
