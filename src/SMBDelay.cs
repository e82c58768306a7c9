/*
 * Waits Seconds through a linear ease and then fires Propagate. The panel deactivates at once, and
 * onDeactivate does not cancel the pending ease, so the output fires later anyway.
 */
using UnityEngine;
using Spaghetti;

public class SMBDelay:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		float seconds = panel.FindSlot("Seconds").GetDataFloat();
		
		
			Easing.easeFloat (0, 1, seconds, EasingType.Linear).setOnEasingComplete (delegate() {

			propagate(panel,"Propagate",true);
				
			
		});			
		
		panel.Deactivate();
		
		
		
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{
		
		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
