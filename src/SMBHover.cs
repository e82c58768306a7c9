/*
 * Sets the mover's hovering flag on activation and clears it on deactivation; a unit without a
 * mover is left alone, and nothing propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBHover:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
	
		if(sm == null)return;
		
		
		sm.hovering = true;

	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)return;
		
		
		sm.hovering = false;
		
	}
	

	
}
