// Stand-in for the vector movie-clip renderer plug-in's component (MovieClipBehaviour): holds its
// clip and moves it one frame on at each Update while it plays.
using UnityEngine;
using pumpkin.display;

public class MovieClipBehaviour : MonoBehaviour {
	MovieClip mClip;

	public MovieClip movieClip {
		get {
			if(mClip == null) { mClip = new MovieClip(); }
			return mClip;
		}
	}

	void Update() {
		movieClip.advance();
	}
}
