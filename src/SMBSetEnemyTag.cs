/*
 * Marks or unmarks up to five tags as enemy tags on the unit's Sensors, as SetUnset chooses, then
 * propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBSetEnemyTag:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		Sensors sens = myGameUnit.gameObject.GetComponent<Sensors>();
		
		// A unit without Sensors propagates at once and changes nothing.
		if(sens == null)
		{
			propagate(panel, "Propagate");
			return;
		}
		
		bool setUnset = panel.FindSlot("SetUnset").GetDataBool();
		
		string enemyTag1 = panel.FindSlot("EnemyTag1").GetDataString();
		string enemyTag2 = panel.FindSlot("EnemyTag2").GetDataString();
		string enemyTag3 = panel.FindSlot("EnemyTag3").GetDataString();
		string enemyTag4 = panel.FindSlot("EnemyTag4").GetDataString();
		string enemyTag5 = panel.FindSlot("EnemyTag5").GetDataString();
		
		
		// Each tag is trimmed before use and blank ones are skipped, so " orc " is registered as
		// "orc" and an empty slot makes no call.
		if(enemyTag1.Trim() != string.Empty)
			sens.setEnemyTag(enemyTag1.Trim(), setUnset);
	
		if(enemyTag2.Trim() != string.Empty)
			sens.setEnemyTag(enemyTag2.Trim(), setUnset);
		
		if(enemyTag3.Trim() != string.Empty)
			sens.setEnemyTag(enemyTag3.Trim(), setUnset);
		
		if(enemyTag4.Trim() != string.Empty)
			sens.setEnemyTag(enemyTag4.Trim(), setUnset);
		
		if(enemyTag5.Trim() != string.Empty)
			sens.setEnemyTag(enemyTag5.Trim(), setUnset);
		
		propagate(panel, "Propagate");
		
		

		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
