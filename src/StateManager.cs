/*
 * Holds named states and switches the single current one. Each switch calls the Lua hooks
 * State_<name>_OnStateExit and OnStateEnter around the state's own exit and enter handlers, and
 * update forwards only to the current state.
 */
using System.Collections.Generic;
using UnityEngine;


public class StateManager
{
    protected State currentState;
    protected string currentStateName;

    private Dictionary<string, State> registeredStates;

    public StateManager ()
    {
        registeredStates = new Dictionary<string, State>();
    }

    public void update()
    {
        if (currentState != null)
            currentState.update();
    }

    public void addState(State _state, string _stateName)
    {
        // Indexer assignment replaces any state already registered under the same name instead of
        // throwing.
        registeredStates[_stateName] = _state;
        _state.myManager = this;
        _state.onStateAdded();

        Debug.Log("Added: " + _stateName);
    }

    public void changeToState(string _stateName)
    {
        // An unknown name is logged and ignored, which leaves the current state running.
        if (!registeredStates.ContainsKey(_stateName))
        {
            EvilLogger.log("StateManager: state not found: [" + _stateName + "]", LogMode.error);
            return;
        }

        if (currentState != null)
        {
			LuaManager.executeFunctionIfExists("State_" + currentStateName + "_OnStateExit",currentState);
            currentState._onStateExit();
        }

        currentState = registeredStates[_stateName];
        currentStateName = _stateName;
        // On entry the order is: reset the state, run the Lua enter hook, then run the state's own
        // enter handler.
        currentState.resetState();
		LuaManager.executeFunctionIfExists("State_" + _stateName + "_OnStateEnter",currentState);
        currentState._onStateEnter();
    }
}
