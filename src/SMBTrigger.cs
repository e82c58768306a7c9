/*
 * Turns trigger enter and exit events into outputs that carry the other unit, and rereads its
 * settings from the panel on each event.
 */
using UnityEngine;
using Spaghetti;

public class SMBTrigger:SpaghettiStateBehaviour 
{	
	
	/// <summary>
	/// fillData copies these settings from the panel, and they persist between events.
	/// </summary>
	public bool disableAfterExit;
	public bool disableAfterEnter;
	
	public bool matchAllTags = false;
	public bool checkTags;
	public string tag1;
	public string tag2;
	public string tag3;
	public string tag4;
	public string tag5;
	

	
	
	public SMBTrigger()
	{
		// Sets the base-class flag that marks this behaviour as a receiver of trigger events.
		receiveTriggerEvents = true;
	}
	
	
	
	public void fillData(Panel panel)
    { 
		this.disableAfterEnter 	    = panel.FindSlot("DisableAfterEnter").GetDataBool();
		this.disableAfterExit 	    = panel.FindSlot("DisableAfterExit").GetDataBool();
		
		this.checkTags    			= panel.FindSlot("CheckTags").GetDataBool();
		// When CheckTags is off, the tag settings are not reread, so matchAllTags and the tag
		// strings keep the values from an earlier read or their defaults.
		if(!this.checkTags)return;
		
		this.matchAllTags 	        = panel.FindSlot("MatchAllTags").GetDataBool();
        this.tag1    				= panel.FindSlot("Tag1").GetDataString();
        this.tag2 		    		= panel.FindSlot("Tag2").GetDataString();
        this.tag3					= panel.FindSlot("Tag3").GetDataString();
        this.tag4					= panel.FindSlot("Tag4").GetDataString();
        this.tag5					= panel.FindSlot("Tag5").GetDataString();
		
	}
	
	

	
	
	public override void onActivate(Panel panel)
	{

	
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
		

	public override void onTriggerEnter(Panel panel, GameUnit other)
	{
		
		fillData(panel);

		if(!this.checkTags)
		{
			// The other unit goes out first, and then the trigger output fires with the
			// DisableAfterEnter setting.
			propagateGameUnit(panel,other,"EnteredGameUnit",false);
			propagate(panel,"OnTriggerEnter",this.disableAfterEnter);
		}
		
	
	}
	

	
	
	
	public override void onTriggerExit(Panel panel, GameUnit other)
	{
		fillData(panel);

		if(!this.checkTags)
		{
			propagateGameUnit(panel, other, "ExitedGameUnit",false);
			propagate(panel, "OnTriggerExit",this.disableAfterExit);
			
		}
		
		
	}
	
	
}
