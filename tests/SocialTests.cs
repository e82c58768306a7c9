/*
 * Checks the Facebook helpers while no session exists, reading the engine log captured by the
 * callback the constructor registers and the GUI calls recorded in GUI.drawn after each frame
 * step.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Sharing and analytics through the sign-in and analytics stand-ins (no session here).
public class SocialTests {
	readonly List<string> log = new List<string>();

	public SocialTests() {
		Frames.Reset();
		Application.RegisterLogCallback((text, trace, type) => log.Add(text));
	}

	[Fact]
	public void LoginAndPostWithoutSessionAsksForALogin() {
		FacebookMB.init();
		FacebookMB.loginAndPost("caption", "message");
		Assert.Contains("Session not valid, calling loginwithreadpermsissions", log);
		Assert.Contains("OK, called", log);
	}

	[Fact]
	public void FaceBookTestLoginButtonShowsLoginFail() {
		new GameObject("facebook").AddComponent<FaceBookTest>();
		Frames.Step(0.02f);
		Assert.Contains(GUI.drawn, d => d.text == "last response: none");
		// Unity's mouse y counts up from the bottom, so Screen.height - 25 is 25 pixels below the
		// top in GUI terms; press, step, release and two more steps let the click land and the
		// reply redraw.
		Input.SetMousePosition(new Vector3(70, Screen.height - 25, 0));
		Input.SetMouseButton(0, true);
		Frames.Step(0.02f);
		Input.SetMouseButton(0, false);
		Frames.Step(0.02f);
		Frames.Step(0.02f);
		Assert.Contains(GUI.drawn, d => d.kind == "Label" && d.text == "Login Fail");
	}
}
