/*
 * Turns the mover's flee flag on when the panel activates and off when it deactivates; a unit
 * without a mover is untouched, and nothing propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBFleeOpponent:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
	
		if(sm == null)return;
		
		
		sm.flee = true;

		
	}
	

	
	
	public override void onDeactivate(Panel panel)
	{
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)return;
		
		
		sm.flee = false;
		
		
	}
	
	
}
