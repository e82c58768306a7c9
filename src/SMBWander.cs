/*
 * Copies the wander change time, change angle and speed multiplier onto the mover and turns
 * wandering on, then turns it off on deactivation; nothing propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBWander:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
	
		// Without a mover no parameter is written, and deactivation likewise does nothing.
		if(sm == null)return;
		
		float changeTime =  panel.FindSlot("WanderChangeTime").GetDataFloat();
		float dirDeg = panel.FindSlot("WanderChangeDirDegree").GetDataFloat();
		float spMul = panel.FindSlot("WanderSpeedMultiplier").GetDataFloat();
		
		sm.wanderChangeDegrees = dirDeg;
		sm.wanderChangeTime = changeTime;
		sm.wanderSpeedMultiplier = spMul;
		
		sm.wandering = true;
		
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)return;
		
		
		sm.wandering = false;
		
		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
	
	
}
