/*
 * Turns a child of this unit, found by the path in the Path slot, on or off along with all its
 * descendants, then continues along Propagate.
 */
using UnityEngine;
using Spaghetti;

public class SMBActivate:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		string path = panel.FindSlot("Path").GetDataString();
		bool active  = panel.FindSlot("Active").GetDataBool();
		
		
		Transform ch = myGameUnit.gameObject.transform.FindChild(path);
		// A path that matches no child is skipped quietly, and Propagate still fires.
		if(ch != null)
			ch.gameObject.SetActiveRecursively(active);

		propagate(panel,"Propagate",true);
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
