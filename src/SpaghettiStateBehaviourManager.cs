/*
 * Runs the panels of one game unit's state machine. It maps panel type names to shared behaviour
 * instances and records active panels by unique ID. Activation and deactivation requests are only
 * queued; update() applies them once per frame, deactivations first and then activations. Trigger
 * and message events from the unit are passed to the active panels whose behaviours set the
 * matching receive flag.
 */
using UnityEngine;
using System.Collections.Generic;

using Spaghetti;

public class SpaghettiStateBehaviourManager
{
    /// <summary>
    /// Keyed by panel type; activating a panel whose type is missing throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, SpaghettiStateBehaviour> behaviours;

	// From SpaghettiStateMachine
    public Dictionary<int, Spaghetti.Panel> activePanels;
    /// <summary>
    /// Subsets of activePanels that get trigger events and messages respectively.
    /// </summary>
    public Dictionary<int, Spaghetti.Panel> activeTriggerables;
    public Dictionary<int, Spaghetti.Panel> activeMessageReceivers;
    /// <summary>
    /// Requests wait here until the next update() call.
    /// </summary>
    public List<Spaghetti.Panel> toDeactivate, toActivate;

    // Keep a link to the GameUnit
    public GameUnit myGameUnit;
    
    public SpaghettiStateBehaviourManager(GameUnit _myGameUnit)
    {
        behaviours = new Dictionary<string, SpaghettiStateBehaviour>();
        activePanels = new Dictionary<int, Spaghetti.Panel>();
        activeTriggerables = new Dictionary<int, Spaghetti.Panel>();
        activeMessageReceivers = new Dictionary<int, Spaghetti.Panel>();
        toDeactivate = new List<Spaghetti.Panel>();
        toActivate = new List<Spaghetti.Panel>();
        myGameUnit = _myGameUnit;
        
		behaviours["Init"] = new SMBInit();
		behaviours["Delay"] = new SMBDelay();
		behaviours["ExecuteLua"] = new SMBExecuteLua();
		behaviours["SpawnGameUnit"] = new SMBSpawnGameUnit();
		behaviours["Trigger"] = new SMBTrigger();
		behaviours["Disabler"] = new SMBDisabler();
		behaviours["SendMessage"] = new SMBSendMessage();
		behaviours["ReceiveMessage"] = new SMBReceiveMessage();
		behaviours["Move"] = new SMBMove();
		behaviours["Rotate"] = new SMBRotate();
		behaviours["InstantRotate"] = new SMBInstRotate();
		behaviours["SetKinematic"] = new SMBSetKinematic();
		behaviours["ApplyForce"] = new SMBApplyForce();
		behaviours["Sequencer"] = new SMBSequencer();
		behaviours["PlayAnim"] = new SMBPlayAnim();
		behaviours["Activate"] = new SMBActivate();
		behaviours["Shoot"] = new SMBShoot();
		behaviours["EnemySensor"] = new SMBEnemySensor();
		behaviours["FriendSensor"] = new SMBFriendSensor();
		behaviours["SetFriendTag"] = new SMBSetFriendTag();
		behaviours["SetEnemyTag"] = new SMBSetEnemyTag();
		behaviours["ChooseOpponent"] = new SMBChooseOpponent();
		behaviours["SetTarget"] = new SMBSetTarget();
		behaviours["ClearTarget"] = new SMBClearTarget();
		behaviours["SetFriendship"] = new SMBSetFriendship();
		behaviours["AttackOpponent"] = new SMBAttackOpponent();
		behaviours["FollowOpponent"] = new SMBFollowOpponent();
		behaviours["FaceOpponent"] = new SMBFaceOpponent();
		behaviours["FleeOpponent"] = new SMBFleeOpponent();
		behaviours["Wander"] = new SMBWander();
		behaviours["Hover"] = new SMBHover();
		behaviours["AttackBehavior"] = new SMBAttackBehavior();
		behaviours["ScaleTo"] = new SMBScaleTo();
		behaviours["ChangeStat"] = new SMBChangeStat();
		behaviours["SetTag"] = new SMBSetTag();
		behaviours["FollowPlayer"] = new SMBFollowPlayer();
		behaviours["SetGameUnitVar"] = new SMBSetGameUnitVar();
		
		// Attach init in all behaviours
		foreach(KeyValuePair<string, SpaghettiStateBehaviour> behave in behaviours)
			behave.Value.init(myGameUnit, this);
    }
    
    /// <summary>
    /// Clears all tracking without calling onDeactivate on any panel.
    /// </summary>
    public void reset()
    {
        activePanels.Clear();
        activeTriggerables.Clear();
        activeMessageReceivers.Clear();
        toDeactivate.Clear();
        toActivate.Clear();
    }
    
    /// <summary>
    /// Queuing a panel twice activates it twice: the dictionary entry is simply overwritten, but
    /// onActivate runs each time.
    /// </summary>
    public void activatePanel(Spaghetti.Panel panel)
    {
        toActivate.Add(panel);
    }

    public void _activatePanel(Spaghetti.Panel panel)
    {
        string type = panel.GetPanelType();
		SpaghettiStateBehaviour ssb = behaviours[type];
        activePanels[panel.miUniqueID] = panel;
		if(ssb.receiveTriggerEvents)
		    activeTriggerables[panel.miUniqueID] = panel;
		if(ssb.receiveMessages)
		    activeMessageReceivers[panel.miUniqueID] = panel;
		ssb.onActivate(panel);
    }
    
    public void deactivatePanel(Spaghetti.Panel panel)
    {
        toDeactivate.Add(panel);
    }
    
    public void _deactivatePanel(Spaghetti.Panel panel)
    {
        string type = panel.GetPanelType();
		SpaghettiStateBehaviour ssb = behaviours[type];
        activePanels.Remove(panel.miUniqueID);
		if(ssb.receiveTriggerEvents)
		    activeTriggerables.Remove(panel.miUniqueID);
		if(ssb.receiveMessages)
		    activeMessageReceivers.Remove(panel.miUniqueID);
		ssb.onDeactivate(panel);
    }
	
	// Called from GameMechanicsScript each frame
	public void update()
	{
        // The queues are copied and cleared before they are processed, so requests made from
        // inside onDeactivate or onActivate are kept for the next update() and do not change the
        // list being iterated.
        List<Spaghetti.Panel> pas = new List<Spaghetti.Panel>();
        foreach (Spaghetti.Panel pa in toDeactivate)
            pas.Add(pa);
        toDeactivate.Clear();
        // Deactivations run before activations, so a panel that is in both queues ends the frame
        // active.
        foreach (Spaghetti.Panel p in pas)
            _deactivatePanel(p);
        pas.Clear();
        foreach (Spaghetti.Panel pa in toActivate)
            pas.Add(pa);
        toActivate.Clear();
        foreach (Spaghetti.Panel p in pas)
            _activatePanel(p);
	}
	
	//
	// Bridge functions
	//
	
	public void onTriggerEnter(GameUnit unit)
	{
		// activatePanel and deactivatePanel only queue requests, so calling them from these
		// callbacks leaves the dictionary being iterated unchanged.
		foreach(KeyValuePair<int, Spaghetti.Panel> kv in activeTriggerables)
		{
		    SpaghettiStateBehaviour ssb = behaviours[kv.Value.GetPanelType()];
		    ssb.onTriggerEnter(kv.Value, unit);
        }
	}
	
	public void onTriggerExit(GameUnit unit)
	{
		foreach(KeyValuePair<int, Spaghetti.Panel> kv in activeTriggerables)
		{
		    SpaghettiStateBehaviour ssb = behaviours[kv.Value.GetPanelType()];
		    ssb.onTriggerExit(kv.Value, unit);
        }
	}
	
	public void onMessageReceived(MDMessage message)
	{
		foreach(KeyValuePair<int, Spaghetti.Panel> kv in activeMessageReceivers)
		{
		    SpaghettiStateBehaviour ssb = behaviours[kv.Value.GetPanelType()];
		    ssb.onMessageReceived(kv.Value, message);
        }
	}
	
	/// <summary>
	/// Adds or replaces a behaviour under the given name; unlike in the constructor, init is not
	/// called here.
	/// </summary>
	public void registerBehaviour(string name, SpaghettiStateBehaviour behaviour)
	{
		behaviours[name] = behaviour;
	}
}
