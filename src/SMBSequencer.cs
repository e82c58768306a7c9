/*
 * Fires one output per activation in turn and keeps the next index in the panel variable O.
 */
using UnityEngine;
using Spaghetti;


public class SMBSequencer:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		int output = 0;
		if(panel.GetVariable("O")!= null)
		{
			output = (int)panel.GetVariable("O");
		}
		
		propagate(panel, "Out"+output);
		
		
		output ++;
		
		// With three outputs and O at 2, Out2 fires and O wraps to 0. An unwired next slot also
		// sends O back to 0.
		if(output >= panel.GetNumberOfOutputSlots())
		{
			output = 0;
		}
		
		
		Slot[] outs = panel.GetOutputSlots();
		
		if(outs[output].GetConnectedSlot() == null)
		{
			output = 0;
		}
		
		panel.SetVariable("O",output);
		
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
