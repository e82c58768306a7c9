/*
 * Plays the named clip on the unit's Animation component and fires Propagate at once. When the
 * clip exists, PropagateAtStop fires later, after a linear ease that lasts as long as the clip.
 */
using UnityEngine;
using Spaghetti;

public class SMBPlayAnim:SpaghettiStateBehaviour 
{	

	
	public override void onActivate(Panel panel)
	{

		
		string animName = panel.FindSlot("AnimName").GetDataString();
		if(myGameUnit.gameObject.animation[animName] != null)
		{
			
			myGameUnit.gameObject.animation.Play(animName);
			
				Easing.easeFloat (0, 1, myGameUnit.gameObject.animation[animName].length, EasingType.Linear).setOnEasingComplete (delegate() {

				propagate(panel,"PropagateAtStop",true);	
				
			});			
			
						
			
		}
		
		propagate(panel,"Propagate",true);
		
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
