/*
 * Gives the mover a rotation speed for the object named in Target, along with the
 * SecondsToMaxSpeed value, then propagates; a unit without a mover only propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBRotate:SpaghettiStateBehaviour 
{	

	
	public override void onActivate(Panel panel)
	{

		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();

		if(sm == null)
		{
			propagate(panel,"Propagate",true);
			return;
		}
		
		// Target is passed exactly as read from the slot.
		string target = panel.FindSlot("Target").GetDataString();
		
		float duration = panel.FindSlot("SecondsToMaxSpeed").GetDataFloat();
		Vector3 speed = panel.FindSlot("Speed").GetDataVector3();
	
		
		
		sm.setRotationSpeed(target, speed, duration);
		
		propagate(panel,"Propagate",true);
		
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
