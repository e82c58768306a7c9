using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Delegate declaration to implement target-source scheme, calling a method
/// when a sequence has ended
/// </summary>
public delegate void sequenceEndReached();

public class SequenceStateManager : StateManager {

	private List<SequenceState> states;

	private int _statePos;

	/// <summary>
	/// This class implements a state machine. It sequentially executes states
	/// in a linear fashion. Adding states switches from a closed statemachine to
	/// and open statemachine. 
	/// </summary>	
	public SequenceStateManager() {
		states = new List<SequenceState>();
		reset();
	}
	
	public event sequenceEndReached onSequenceEnd;
	
	/// <summary>
	/// Pause the sequence.
	/// </summary>
	public void pauseState() {
		((SequenceState)currentState).pause();
	}
	
	
	/// <summary>
	/// Resume the sequence
	/// </summary>
	public void playState() {
		((SequenceState)currentState).play();
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// Reset this manager
	/// </summary>
	public void reset() {
		_statePos = -1;
		currentState = null;
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// Add a sequence state to this sequencer
	/// </summary>
	/// <param name="_state">
	/// A <see cref="SequenceState"/>
	/// </param>
	public void addState(SequenceState _state) {
		states.Add(_state);
		_state.myManager = this;
		_state.onStateAdded();
	}
	
	//--------------------------------------------------------------------------
	public void start() {
		// if the manager has already started, reset 
		reset();
		// execute first state
		nextState();
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// Advances to the next state
	/// </summary>
	public void nextState() {
		if(currentState != null) currentState._onStateExit();
		_statePos += 1;
		
		// the index will increase until it reaches the length of the states list,
		if(_statePos < states.Count)  {
			currentState = states[_statePos];
			currentState.resetState();
			currentState._onStateEnter();
		} else {
			if(onSequenceEnd != null)
				onSequenceEnd();
		}
	}
}
