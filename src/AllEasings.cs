/*
 * On-screen demo of the easing types. Each button restarts a 5-unit upward move of obj from its
 * starting position, using the chosen type and the slider's duration and looping if asked, and a
 * final button pauses or resumes all easings.
 */
using UnityEngine;

public class AllEasings : MonoBehaviour
{
	public Transform obj;
	Vector3 startingPos;
	bool loop = false;
	float easingTime = 1.0f;

	public AllEasings()
	{
	}

	// Use this for initialization
	void Start () {
		// Cached once, so every button eases from the same origin and not from wherever the last
		// easing left obj.
		startingPos = obj.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI () {
		GUILayout.BeginVertical(GUILayout.Width(200));

		easingTime = GUILayout.HorizontalSlider( easingTime, 0 , 20 );
		// Rounds to two decimals, so 3.14159 becomes 314.159, then 314, then 3.14.
		easingTime = Mathf.Round( easingTime * 100) / 100;
		GUILayout.Label("Easing Time: " +  easingTime);
		loop = GUILayout.Toggle( loop, "loop?" );

		foreach (EasingType theEase in System.Enum.GetValues(typeof(EasingType))) {
			if (theEase == EasingType.None || theEase == EasingType.CustomAnimationCurve || theEase == EasingType.SplinePath) 
				continue;
				
			// easingLabels is indexed by each enum value's integer, so it needs an entry at every
			// such position.
			if (GUILayout.Button(EasingManager.easingLabels[ (int)theEase ])) {
				// Cleared before each new easing so that only the latest demo easing is left
				// running.
				EasingManager.removeAllEasings();
				Easing theEaser = Easing.easeToPosition(obj, startingPos, startingPos + new Vector3(0,5,0), easingTime, theEase);
				if (loop) theEaser.loopMe (EasingLoopType.Loop);
			}
		}

		GUILayout.Space(10);
		if (GUILayout.Button( EasingManager.isPaused()? "Continue" : "Pause")) EasingManager.togglePause();

		GUILayout.EndVertical();
	}
}
