/*
 * Clears the mover's target unit and switches the panel off at once; it never propagates, with or
 * without a mover.
 */
using UnityEngine;
using Spaghetti;

public class SMBClearTarget:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		
		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)
		{
			panel.Deactivate();
			return;
		}
		sm.targetUnit = null;

		panel.Deactivate();
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
