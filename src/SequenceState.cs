/// <summary>
/// A step of a linear sequence: next asks the owning SequenceStateManager to advance, and pause and
/// play are empty overridable hooks.
/// </summary>
public class SequenceState : State {
	
	public SequenceState() {
	}

	//--------------------------------------------------------------------------
	public void next() {
		((SequenceStateManager)base.myManager).nextState();
	}

	//--------------------------------------------------------------------------
	public virtual void pause() {

	}

	//--------------------------------------------------------------------------
	public virtual void play() {

	}
}
