/*
 * Switches off each panel whose slot is wired to the Disable output, then switches itself off;
 * nothing propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBDisabler:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		foreach(Slot s in panel.FindSlot("Disable").GetConnectedSlots())
		{
			s.mParent.Deactivate();
		}
		
		panel.Deactivate();		
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
