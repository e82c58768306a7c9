/*
 * Turns the mover's seek flag on for as long as this panel is active and off again on
 * deactivation; a unit without a mover is skipped, and nothing propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBFollowOpponent:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
	
		if(sm == null)return;
		
		
		sm.seek = true;
		
		
		
	}
	

	
	
	public override void onDeactivate(Panel panel)
	{
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)return;
		
		
		sm.seek = false;
		
		
	}
	

	
	
}
