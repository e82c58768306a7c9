/*
 * Passes the Kinematic and Gravity switches to the mover's setKinematic, then propagates; a unit
 * without a mover only propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBSetKinematic:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)
		{
			propagate(panel,"Propagate",true);
			return;
		}
		
		bool kinematic = panel.FindSlot("Kinematic").GetDataBool();
		bool gravity = panel.FindSlot("Gravity").GetDataBool();
	
		
		
		// Both flags go over in one call, so each activation sets both.
		sm.setKinematic(kinematic, gravity);
		
		propagate(panel,"Propagate",true);

		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{
		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
		
	}
	
	
}
