/*
 * Sets the friend, enemy and neutral unit IDs on the unit's Sensors from whichever of those inputs
 * carry a game unit, then switches the panel off without propagating.
 */
using UnityEngine;
using Spaghetti;

public class SMBSetFriendship:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		Sensors sens = myGameUnit.gameObject.GetComponent<Sensors>();
		
		if(sens == null)
		{
			panel.Deactivate();
			return;
		}

		
		// An input without data leaves the matching ID unchanged.
		if ( inputHaveData(panel, "Friend" ) )
			sens.setFriendID(getInputGameUnit(panel,"Friend").getID());
		
		if(inputHaveData(panel, "Enemy" ))
			sens.setEnemyID(getInputGameUnit(panel,"Enemy").getID());

		if(inputHaveData(panel, "Neutral" ))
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
