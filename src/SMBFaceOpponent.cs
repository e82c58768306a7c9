/*
 * Sets the mover's faceEnemy flag while this panel is active and clears it on deactivation; a unit
 * without a mover is left alone, and nothing propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBFaceOpponent:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
	
		if(sm == null)return;
		
		
		sm.faceEnemy = true;

	}

	public override void onDeactivate(Panel panel)
	{
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)return;
		
		
		sm.faceEnemy = false;
		
		
	}
	

	
}
