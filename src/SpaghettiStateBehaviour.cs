/*
 * Base class for the logic behind one panel type. The manager keeps a single instance per type and
 * calls its hooks for every active panel of that type, so any state for a single panel has to live
 * in that panel's variables and not in fields. The helpers pass data along panel connections:
 * propagateGameUnit stores a unit under "SMB_" plus the receiving slot's label, inputHaveData
 * checks for it, and getInputGameUnit reads it and clears it.
 */
using UnityEngine;

using Spaghetti;

public class SpaghettiStateBehaviour
{
    /// <summary>
    /// The manager reads both flags when a panel is activated and again when it is deactivated, so
    /// they need to stay the same while panels of this type are active.
    /// </summary>
    public bool receiveTriggerEvents;
    public bool receiveMessages;
    
    public GameUnit myGameUnit;
    public SpaghettiStateBehaviourManager myManager;
    
    /// <summary>
    /// The manager's constructor calls this for each built-in behaviour it creates.
    /// </summary>
    public void init(GameUnit _myGameUnit, SpaghettiStateBehaviourManager _myManager)
    {
        myGameUnit = _myGameUnit;
        myManager = _myManager;
    }

    // Behaviour
    public virtual void onActivate(Spaghetti.Panel panel) { }
    public virtual void onDeactivate(Spaghetti.Panel panel) { }
    public virtual void onPanelUpdate(Spaghetti.Panel panel) { }
    
    // Bridge functions
    public virtual void onTriggerEnter(Spaghetti.Panel panel, GameUnit other) { }
    public virtual void onTriggerExit(Spaghetti.Panel panel, GameUnit other) { }
    public virtual void onMessageReceived(Spaghetti.Panel panel, MDMessage message) { }
    
    // Utility
    public void propagate(Spaghetti.Panel panel, string name = "Propagate", bool deactivate = true)
    {
        // Connected panels are activated before this panel is deactivated; passing deactivate as
        // false leaves this panel running.
        panel.FindOutputSlot(name).ActivateConnected();
        if (deactivate)
            panel.Deactivate();
    }
    
    public void propagateGameUnit(Spaghetti.Panel panel, GameUnit unit, string name = "Propagate", bool deactivate = true)
    {
        Slot slot = panel.FindOutputSlot(name);
        foreach (Slot s in slot.GetConnectedSlots())
        {
            // The unit is stored on each receiving panel under its own slot label, where
            // getInputGameUnit looks for it.
            s.mParent.SetVariable("SMB_" + s.GetLabel(), unit);
            s.mParent.Activate();
        }
        
        if(deactivate)
            panel.Deactivate();
    }
    
    public bool inputHaveData(Spaghetti.Panel panel, string name)
    {
        object gu = panel.GetVariable("SMB_" + name);
        // An empty string counts as no data; it is the marker getInputGameUnit leaves behind.
        return gu != null && !(gu is string && (string)gu == string.Empty);
    }
    
    public GameUnit getInputGameUnit(Spaghetti.Panel panel, string name)
    {
        GameUnit unit = panel.GetVariable("SMB_" + name) as GameUnit;
        // Reading consumes the value, so a second call returns null. The as cast also gives null
        // when the stored value is not a GameUnit.
        panel.SetVariable("SMB_" + name, string.Empty);
        return unit;
    }
}
