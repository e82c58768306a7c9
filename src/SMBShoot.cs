/*
 * Tells the mover to fire once through playerShoot, then propagates; a unit without a mover only
 * propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBShoot:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)
		{
			propagate(panel,"Propagate",true);
			return;
		}
			
			
		sm.playerShoot();

		propagate(panel,"Propagate",true);
		
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{
		

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
}
