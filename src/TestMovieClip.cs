/*
 * Times how long one movie-clip label takes to finish. Start caps the frame rate at 30 and plays
 * the label, and Update adds up delta time until the clip stops, then logs and displays the total
 * once.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;

public class TestMovieClip : MonoBehaviour {

    public float elapsed = 0f;
	MovieClip clip;
	public bool stop = false;
    public GUIText label ;
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 30;
        MovieClipBehaviour movieClipBehaviour = GetComponent<MovieClipBehaviour>();
        if(movieClipBehaviour == null)
        {
            Debug.Log("MovieClipBehaviour not found");
            return;
        }
		
		clip = movieClipBehaviour.movieClip;

		clip.gotoAndPlay("LANCIO-Patatina");
	}
	
	// Update is called once per frame
	void Update () {
		if(stop || clip == null) { return; }
		elapsed += Time.deltaTime;
		
		if(!clip.isPlaying)
		{
			Debug.Log(elapsed);
            label.text = elapsed.ToString();
			stop = true;
		}
	}
}
