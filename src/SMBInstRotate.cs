/*
 * Gives the mover a new rotation speed from the Speed vector, with no ramp time passed, then
 * propagates; a unit without a mover only propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBInstRotate:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();

		if(sm == null)
		{
			propagate(panel,"Propagate",true);
			return;
		}
		
		Vector3 speed = panel.FindSlot("Speed").GetDataVector3();


		sm.setRotationSpeed(speed);	
		
		propagate(panel,"Propagate",true);
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
