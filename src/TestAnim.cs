/*
 * Plays the named clip at 30 frames per second. On the first frame the clip is no longer playing,
 * it writes the elapsed seconds to the main camera's GUIText once.
 */
using UnityEngine;

public class TestAnim : MonoBehaviour {

	public string anim;
	
	public float elapsed;
	
	
	public bool stop;
	
	
	MovieClipBehaviour mcb;
	
	
	// Use this for initialization
	void Start () {
		
		Application.targetFrameRate=30;
		
		mcb = GetComponent<MovieClipBehaviour>();
		mcb.movieClip.gotoAndPlay(anim);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		elapsed +=Time.deltaTime;
		if( !mcb.movieClip.isPlaying && !stop ){
			Camera.main.GetComponent<GUIText>().text = elapsed.ToString();
			stop=true;
		}
		
	}
}
