// Stand-in for the vector movie-clip renderer plug-in (pumpkin.swf): the player of a clip's frames.
// No clip data exists here, so one plain rule stands in for it: a label played with gotoAndPlay
// starts at frame 0, runs on to frame 999 (past every frame the scripts wait for within a label,
// 932 at most) and stops there; a clip that nothing has told to play or stop plays frames 0 to 99
// in a loop (MASSAGGIO reads the heart monitor's beats at frames 58, 71 and 84).
namespace pumpkin.swf {
	public class MovieClipPlayer {
		const int LABEL_FRAMES = 1000;
		const int LOOP_FRAMES = 100;
		int mFrame;
		bool mPlaying = true;
		bool mTold;

		public bool isPlaying { get { return mPlaying; } }

		public int getCurrentFrame() {
			return mFrame;
		}

		public void gotoAndPlay(string _label) {
			gotoAndPlay(0);
		}

		public void gotoAndPlay(int _frame) {
			mFrame = _frame;
			mPlaying = mTold = true;
		}

		public void gotoAndStop(string _label) {
			gotoAndStop(0);
		}

		public void gotoAndStop(int _frame) {
			mFrame = _frame;
			stop();
		}

		public void stop() {
			mPlaying = false;
			mTold = true;
		}

		// one frame on while playing; MovieClipBehaviour calls it at each Update
		internal void advance() {
			if(!mPlaying) { return; }
			mFrame = mTold ? mFrame + 1 : (mFrame + 1) % LOOP_FRAMES;
			mPlaying = !mTold || mFrame < LABEL_FRAMES - 1;
		}
	}
}
