// Stand-in for the vector movie-clip renderer plug-in (pumpkin.swf): the player of a clip's frames.
// No clip data exists here, so every label starts at frame 0 and a playing clip runs on until stopped.
namespace pumpkin.swf {
	public class MovieClipPlayer {
		int mFrame;
		bool mPlaying;

		public bool isPlaying { get { return mPlaying; } }

		public int getCurrentFrame() {
			return mFrame;
		}

		public void gotoAndPlay(string _label) {
			gotoAndPlay(0);
		}

		public void gotoAndPlay(int _frame) {
			mFrame = _frame;
			mPlaying = true;
		}

		public void gotoAndStop(string _label) {
			gotoAndStop(0);
		}

		public void gotoAndStop(int _frame) {
			mFrame = _frame;
			mPlaying = false;
		}

		public void stop() {
			mPlaying = false;
		}

		// one frame on while playing; MovieClipBehaviour calls it at each Update
		internal void advance() {
			if(mPlaying) { mFrame++; }
		}
	}
}
