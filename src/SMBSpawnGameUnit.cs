/*
 * Spawns the game unit named in GameUnitName at Position, either relative to the player or through
 * the plain spawn call, then propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBSpawnGameUnit:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		// The name is trimmed, so stray spaces in the slot do not reach the spawn call.
		string actorName = panel.FindSlot("GameUnitName").GetDataString().Trim();
		Vector3 position = panel.FindSlot("Position").GetDataVector3();
		
		bool playerRelative = panel.FindSlot("PlayerRelative").GetDataBool();
		
		if(playerRelative)
		{
			GamePlayManager.Self.spawnGameUnitPlayerRelative(actorName,position.x, position.y, position.z);
		}else
		{
			GamePlayManager.Self.spawnGameUnit(actorName,position.x, position.z, position.y,0,0,0);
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
