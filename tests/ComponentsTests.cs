/*
 * Exercises one small scene component per test, each on a scene cleared by Frames.Reset: mesh
 * trees shown and hidden, render queues set by a component that then removes itself, a scrolling
 * texture, a high-poly swap, movie-clip timing, the version label and a scene manager in test
 * mode. Components that need fields before they start go on inactive objects, which are activated
 * once the fields are set. Frames then pass through Frames.Step or GuiScene.Step.
 */
using UnityEngine;
using Xunit;

// The small components (mesh trees, render queues, scrolling, mesh swap, clip tests).
public class ComponentsTests {
	public ComponentsTests() {
		Frames.Reset();
	}

	/// <summary>
	/// Builds a named object with a MeshRenderer under parent, so the mesh tests have a small tree
	/// to walk.
	/// </summary>
	static Renderer Mesh(string name, Transform parent) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<MeshRenderer>();
	}

	[Fact]
	public void MeshTreeHiddenWholeAndShownFromAPath() {
		Renderer root = Mesh("root", null);
		Renderer a = Mesh("A", root.transform);
		Renderer b = Mesh("B", a.transform);
		MeshUtils.hideMeshTree(root.transform);
		Assert.False(root.enabled || a.enabled || b.enabled);
		// Showing from the path "A" turns on A and everything below it, while the root stays
		// hidden.
		MeshUtils.showMeshTree(root.transform, "A");
		Assert.True(a.enabled && b.enabled);
		Assert.False(root.enabled);
	}

	[Fact]
	public void RenderQueueSorterSetsQueuesThenRemovesItself() {
		Material m1 = new Material((Shader)null), m2 = new Material((Shader)null);
		GameObject go = new GameObject("sorter");
		go.SetActive(false);
		RenderQueueSorter s = go.AddComponent<RenderQueueSorter>();
		// The null entry is skipped. m2 is in both groups and ends with 2200, the queue of the
		// later group.
		s.queueGroups = new RenderQueueSorter.QueueGroup[] {
			new RenderQueueSorter.QueueGroup { queue = 2100, materials = new Material[] { m1, null, m2 } },
			new RenderQueueSorter.QueueGroup { queue = 2200, materials = new Material[] { m2 } },
		};
		go.SetActive(true);
		Assert.Equal(2100, m1.renderQueue);
		Assert.Equal(2200, m2.renderQueue);
		// One step later the sorter has removed itself; the bool check on go shows the GameObject
		// was not destroyed with it.
		Frames.Step(0.02f);
		Assert.Null(go.GetComponent<RenderQueueSorter>());
		Assert.True(go);
	}

	[Fact]
	public void SfondoScrollerMovesTheTextureOffset() {
		SfondoScroller s = new GameObject("sfondo").AddComponent<SfondoScroller>();
		s.material = new Material((Shader)null);
		s.speed = 0.5f;
		// Four steps of 0.25 s make 1 s, and at speed 0.5 the offset reaches 0.5.
		for (int i = 0; i < 4; i++) Frames.Step(0.25f);
		Assert.Equal(0.5f, s.material.mainTextureOffset.x, 4);
	}

	[Fact]
	public void MeshSwapSpawnsTheHighPolyObjectOnTheDesktop() {
		GameObject go = new GameObject("swap");
		go.SetActive(false);
		go.transform.position = new Vector3(3, 4, 5);
		MeshSwapExample swap = go.AddComponent<MeshSwapExample>();
		swap.highPolyObject = new GameObject("high");
		swap.lowPolyObject = new GameObject("low");
		go.SetActive(true);
		// The high-poly prefab is cloned at the swap object's position; the low-poly one is not
		// cloned at all.
		Assert.Equal(new Vector3(3, 4, 5), GameObject.Find("high(Clone)").transform.position);
		Assert.Null(GameObject.Find("low(Clone)"));
	}

	[Fact]
	public void ClipTestsWriteTheTimeWhenTheClipStops() {
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GUIText camText = cam.AddComponent<GUIText>();
		GameObject go = new GameObject("clip");
		MovieClipBehaviour mcb = go.AddComponent<MovieClipBehaviour>();
		go.AddComponent<TestAnim>().anim = "WALK";
		TestMovieClip tmc = go.AddComponent<TestMovieClip>();
		tmc.label = cam.AddComponent<GUIText>();
		// Four steps take 1 s; the clip keeps playing and nothing is written while it does.
		for (int i = 0; i < 4; i++) Frames.Step(0.25f);
		Assert.True(mcb.movieClip.isPlaying);
		Assert.Equal("", camText.text);
		// Once the clip stops, the next step (the fifth, so Time.time is 1.25) writes the time
		// into both labels; the expected text is built with float.ToString.
		mcb.movieClip.stop();
		Frames.Step(0.25f);
		Assert.Equal(1.25f.ToString(), camText.text);
		Assert.Equal(1.25f.ToString(), tmc.label.text);
	}

	[Fact]
	public void VersionInfoShowsTheLinesItIsSetToShow() {
		GuiScene.Build();
		VersionInfo v = new GameObject("version").AddComponent<VersionInfo>();
		v.version = "v1.2";
		v.showFPS = v.showVERSION = v.showRESOLUTION = v.showQUALITY = true;
		// The label joins the enabled lines (FPS, version, resolution, quality) with newlines, and
		// flags switched off drop their lines on the next frames.
		GuiScene.Step(5, 0.25f);
		Assert.Equal("FPS:5 (5)\nv1.2\nRES:1024x768\nQL: " + QualitySettings.GetQualityLevel() + " LOD: 600", v.label.text);
		v.showQUALITY = v.showRESOLUTION = false;
		GuiScene.Step(3, 0.5f);
		Assert.Equal("FPS:3 (4)\nv1.2", v.label.text);
		v.showFPS = false;
		GuiScene.Step(1);
		Assert.Equal("v1.2", v.label.text);
	}

	[Fact]
	public void SceneManagerInTestModeInstantiatesItsScenePrefab() {
		// The manager outside test mode creates no scene; the one in test mode instantiates the
		// CAMPETTO prefab on the first step.
		SceneManager idle = new GameObject("idle").AddComponent<SceneManager>();
		GameObject go = new GameObject("scenes");
		go.SetActive(false);
		SceneManager test = go.AddComponent<SceneManager>();
		test.testMode = true;
		go.SetActive(true);
		Frames.Step(0.02f);
		Assert.Null(idle.currentScene);
		Assert.Equal("CAMPETTO(Clone)", test.currentScene.name);
		Assert.Same(test.currentScene, GameObject.Find("CAMPETTO(Clone)"));
	}
}
