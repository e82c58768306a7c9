/*
 * Runs the Lua function named in InitScript, skipping the call when the name is blank, then fires
 * InitFinished whether or not a function ran.
 */
using UnityEngine;
using Spaghetti;

public class SMBInit:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		
		string funcName =  panel.FindSlot("InitScript").GetDataString().Trim();
		if(funcName != string.Empty)
		{
			LuaManager.executeFunctionIfExists(funcName,myGameUnit,panel);
		}
			
			
		propagate(panel, "InitFinished",true);

		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
