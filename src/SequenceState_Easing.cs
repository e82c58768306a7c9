/*
 * Turns an Easing into a sequence step. The easing is paused when built and played on entering;
 * its completion callback sets a flag, and update then advances the sequence.
 */
using UnityEngine;

public class SequenceState_Easing : SequenceState {

	bool completed;
	Easing ease;

	// Use this for initialization
	public SequenceState_Easing(Easing es, bool skip) {
		ease = es;
		ease.pause();
		// With skip set, the flag is set at once, so the first update after entering advances
		// without waiting for the easing.
		if(!skip) {
			es.setOnEasingComplete(delegate {
				completed = true;
			});
		} else {
			completed = true;
		}
		
	}
	
	public SequenceState_Easing(Easing es) {
		bool skip = false;
		ease = es;
		ease.pause();
		if(!skip) {
			es.setOnEasingComplete(delegate {
				completed = true;
			});
		} else {
			completed = true;
		}
	}
	
	
	public override void update () {
		if(completed) {
			next();	
		}
	}
	
	public override void resetState() {
		
	}
	
	public override void play() {
		ease.play();
	}

	public override void pause() {
		ease.pause();
	}
	
	public override void onStateEnter() {
		ease.play();
	}

	public override void onStateExit() {

	}

	public override void onStateAdded() {

	}
}
