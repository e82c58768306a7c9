/*
 * Reads the Force and Torque vectors from the panel and hands both to the unit's SimpleMover in
 * one call, then propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBApplyForce:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		// A unit without a mover still propagates, so the graph keeps flowing.
		if(sm == null)
		{
			propagate(panel,"Propagate",true);
			return;
		}
		
		Vector3 force = panel.FindSlot("Force").GetDataVector3();
		Vector3 torque = panel.FindSlot("Torque").GetDataVector3();		
		
		sm.applyForce(force,torque);
		
		
		
		propagate(panel,"Propagate",true);
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
