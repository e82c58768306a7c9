/*
 * Runs the Lua function named in FunctionName for this unit and panel, if such a function exists,
 * then propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBExecuteLua:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		string funcName =  panel.FindSlot("FunctionName").GetDataString().Trim();
		// A blank or whitespace-only name skips the call but still propagates.
		if(funcName != string.Empty)
		{
			LuaManager.executeFunctionIfExists(funcName,myGameUnit,panel);
		}
			
		
		propagate(panel, "Propagate",true);

		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
