/*
 * Sets the mover's target to the unit on the Target input, if there is one, and switches the panel
 * off; it never propagates, even when there is no mover.
 */
using UnityEngine;
using Spaghetti;

public class SMBSetTarget:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)
		{
			panel.Deactivate();
			return;
		}
		
		
		
		if(inputHaveData(panel, "Target") )
			sm.targetUnit = getInputGameUnit(panel,"Target").connector ;
			
	
		
		panel.Deactivate();		
		
		
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
