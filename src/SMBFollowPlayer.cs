/*
 * Turns the mover's followPlayer flag on for as long as this panel is active and off on
 * deactivation; a unit without a mover is skipped, and nothing propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBFollowPlayer:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
	
		if(sm == null)return;
		
		
		sm.followPlayer = true;
		
		
		
	}
	

	
	
	public override void onDeactivate(Panel panel)
	{
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)return;
		
		
		sm.followPlayer = false;
		
		
	}
	

	
	
}
