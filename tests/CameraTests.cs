/*
 * Checks camera code against an orthographic main camera. CameraMan must follow a target while
 * staying inside a scene's extents box and keep its zoom within limits; EvilCameraManager must
 * fade a full-screen plane in the GUI. Each test resets the frame clock and then advances it with
 * Frames.Step.
 */
using UnityEngine;
using Xunit;

// CameraMan and EvilCameraManager.
public class CameraTests {
	public CameraTests() {
		Frames.Reset();
	}

	static Camera MainCamera() {
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		return cam;
	}

	[Fact]
	public void CameraManFollowsInsideTheSceneAndRefusesTooWideZoom() {
		Camera cam = MainCamera();
		GameObject scene = new GameObject("Scena");
		GameObject ext = new GameObject("#extents");
		ext.transform.parent = scene.transform;
		// The box is centred on the origin with half sizes 20 by 10. AttachToScene uses it as the
		// camera's limits and hides its renderer.
		ext.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(40, 20, 0)) };
		ext.AddComponent<MeshRenderer>();
		CameraMan man = new GameObject("CameraMan").AddComponent<CameraMan>();
		man.SetCameraSize(6);
		man.AttachToScene("Scena");
		Assert.False(ext.GetComponent<Renderer>().enabled);
		Transform target = new GameObject("target").transform;
		target.position = new Vector3(3, 1, 0);
		man.SetTargetToFollow(target, new Vector3(0, 1, 0));
		Frames.Step(0.1f);
		// Vector3 == compares within 1e-5, while Assert.Equal would use the exact Equals, so float
		// rounding in the follow maths cannot fail the check. The target plus the (0,1) offset
		// lies well inside the box, which gives (3,2).
		Assert.True(cam.transform.position == new Vector3(3, 2, 0));
		target.position = new Vector3(30, -30, 0);
		Frames.Step(0.1f);
		// The target is far outside the box, so the view stops at its corner. With half sizes of
		// 7.2 high and 9.6 wide (4:3), x is 20 − 9.6 = 10.4 and y is −10 + 7.2 = −2.8.
		Assert.True(cam.transform.position == new Vector3(10.4f, -2.8f, 0));
		man.SetZoom(5);
		Frames.Step(0.1f);
		Assert.Equal(7.2f, cam.orthographicSize, 3);
	}

	[Fact]
	public void FaderFadesOutInAndSetsAColour() {
		GuiScene.Build();
		EvilCameraManager fader = new GameObject("Fader").AddComponent<EvilCameraManager>();
		// The fade plane can only be found after one step, and it starts hidden.
		Frames.Step(0.1f);
		MeshRenderer plane = GameObject.Find("EvilGuiCameraFadePlane").GetComponent<MeshRenderer>();
		Assert.False(plane.enabled);
		bool done = false;
		// A linear fade to black over 1 s gives alpha 0.5 at half time, and the completion
		// callback fires once the full second has passed.
		fader.FadeOutColor(Color.black, 1, EasingType.Linear).setOnEasingComplete(() => done = true);
		Frames.Step(0.5f);
		Assert.True(plane.enabled);
		Assert.Equal(new Color(0, 0, 0, 0.5f), plane.sharedMaterials[0].GetColor("_Color"));
		Frames.Step(0.5f);
		Assert.True(done);
		// Fading in runs alpha back from 1 to 0, so it is 0.75 after a quarter second, and the
		// plane is hidden when the fade ends. SetColor shows the plane at once in that colour.
		fader.FadeIn(1);
		Frames.Step(0.25f);
		Assert.Equal(0.75f, plane.sharedMaterials[0].GetColor("_Color").a);
		Frames.Step(1);
		Assert.False(plane.enabled);
		fader.SetColor(Color.red);
		Assert.True(plane.enabled);
		Assert.Equal(Color.red, plane.sharedMaterials[0].GetColor("_Color"));
	}
}
