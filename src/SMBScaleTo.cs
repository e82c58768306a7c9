/*
 * Asks the mover to scale the object named in Target to the Scale vector over Time, then
 * propagates; a unit without a mover propagates straight away.
 */
using UnityEngine;
using Spaghetti;


public class SMBScaleTo:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		if(sm == null)
		{
			propagate(panel,"Propagate",true);
			return;
		}
		
		// Target is passed untrimmed, exactly as read from the slot.
		string target = panel.FindSlot("Target").GetDataString();
		
		float time = panel.FindSlot("Time").GetDataFloat();
		Vector3 scale = panel.FindSlot("Scale").GetDataVector3();
	
		
		
		sm.scaleTo(target, scale, time);
		
		propagate(panel,"Propagate",true);
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
