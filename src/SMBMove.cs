/*
 * Gives the mover a movement speed vector together with the SecondsToMaxSpeed value, then
 * propagates; a unit without a mover propagates straight away.
 */
using UnityEngine;
using Spaghetti;


public class SMBMove:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();

		if(sm == null)
		{
			propagate(panel,"Propagate",true);
			return;
		}
		
		float duration = panel.FindSlot("SecondsToMaxSpeed").GetDataFloat();
		Vector3 speed = panel.FindSlot("Speed").GetDataVector3();
	
		
		
		// Speed and duration are passed on without checks, so the values allowed are whatever
		// setMovementSpeed accepts.
		sm.setMovementSpeed(speed, duration);
		
		propagate(panel,"Propagate",true);

		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
