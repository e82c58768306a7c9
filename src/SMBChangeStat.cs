/*
 * Writes the float from the Value slot into one stat of the unit, addressed first by group name
 * and then by stat name, and propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBChangeStat:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		string group = panel.FindSlot("Group").GetDataString();
		string stat = panel.FindSlot("Stat").GetDataString();
		float val = panel.FindSlot("Value").GetDataFloat();
		
		
		
		myGameUnit[group][stat].valueF = val;
		
		propagate(panel,"Propagate", true);
		
		

		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
