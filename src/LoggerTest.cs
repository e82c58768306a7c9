/*
 * Draws a draggable test window whose buttons send the typed text to EvilLogger at one of four
 * modes, or log system information.
 */
using UnityEngine;

/** \page LoggerTest
 * A little logger test widget
 */
public class LoggerTest : MonoBehaviour {
	private string 		text 	= "log me!";
	private Rect windowRect = new Rect(16, 16, 500, 200);
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

	public void OnGUI() {
		// Window id 1 must differ from the ids of other GUILayout windows shown at the same time.
		windowRect = GUILayout.Window(1, windowRect, windowHandler, "Logger Test");
	}
	
	public void windowHandler(int id) {
		GUILayout.Space(16);
		GUILayout.BeginVertical();
		GUILayout.Label("Current profile: FIXME");
		GUILayout.Space(32);
		if(GUILayout.Button("Log system info")) {
			EvilLogger.logSystemInfo();
		}
		GUILayout.Space(32);
		GUILayout.BeginHorizontal();
		GUILayout.Label("Text to log:");
		// text is reassigned on every GUI pass, because TextField returns the edited string and
		// does not change it in place.
		text = GUILayout.TextField(text, GUILayout.Width(300));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("Info")) {
			EvilLogger.log(text, LogMode.info);
		}
		if(GUILayout.Button("Debug")) {
			EvilLogger.log(text, LogMode.debug);
		}
		if(GUILayout.Button("Warning")) {
			EvilLogger.log(text, LogMode.warning);
		}
		if(GUILayout.Button("Error")) {
			EvilLogger.log(text, LogMode.error);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUI.DragWindow();
	}
}
