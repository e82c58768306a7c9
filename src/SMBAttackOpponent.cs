/*
 * Sets the mover's attack flag on activation and clears it on deactivation, so attacking lasts
 * while this panel is active; nothing propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBAttackOpponent:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
	
		if(sm == null)return;
		
		
		sm.attack = true;	

	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)return;
		
		
		sm.attack = false;
		
		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
