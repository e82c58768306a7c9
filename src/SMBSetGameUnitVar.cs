/*
 * Assigns the mover's target and the Sensors friend, enemy and neutral IDs from the matching
 * inputs, then switches the panel off without propagating.
 */
using UnityEngine;
using Spaghetti;

public class SMBSetGameUnitVar:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		Sensors sens = myGameUnit.gameObject.GetComponent<Sensors>();
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		
		// Each assignment checks its own component and its own input, so a unit without Sensors
		// still gets a target, and an empty input keeps its old value.
		if(sm != null && inputHaveData(panel, "Target") )
			sm.targetUnit = getInputGameUnit(panel,"Target").connector ;
		
		if(sens != null && inputHaveData(panel, "Friend") )
			sens.setFriendID(getInputGameUnit(panel,"Friend").getID());
		
		if(sens != null && inputHaveData(panel, "Enemy"))
			sens.setEnemyID(getInputGameUnit(panel,"Enemy").getID());
		
		if(sens != null && inputHaveData(panel, "Neutral"))
			sens.setNeutralID(getInputGameUnit(panel,"Neutral").getID());
	
		panel.Deactivate();
		
		
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
