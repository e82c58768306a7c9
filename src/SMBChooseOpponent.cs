/*
 * Picks an opponent from the enemies the Sensors component has in range, either once or repeatedly
 * on a timer, and sends it out.
 */
using UnityEngine;
using Spaghetti;

public class SMBChooseOpponent:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{
		
		bool disable = panel.FindSlot("DisableAfterChoice").GetDataBool();
		float pollingInterval = panel.FindSlot("PollingInterval").GetDataFloat();
		
		checkAndPropagate(panel,disable);

		
		// Unless the panel disables after its first choice, a looping ease of PollingInterval
		// seconds reruns the check at the end of each cycle. The unit-ID group is cleared first so
		// that reactivation does not stack a second loop, and onDeactivate clears it too.
		if(!disable)
		{
			EasingManager.removeEasingGroup("SAI_"+myGameUnit.getID());
			Easing 
				e = Easing.easeFloat (0, 1, pollingInterval, EasingType.Linear,"SAI_"+myGameUnit.getID()).setOnEasingComplete(delegate() {
						checkAndPropagate(panel,disable);
				});					
			e.loopMe(EasingLoopType.Loop);
		}
		
		
	}
	
	

	
	public void checkAndPropagate(Panel panel, bool disable)
	{
		
		Sensors sens = myGameUnit.gameObject.GetComponent<Sensors>();
		
		if(sens.enemyInRange.Count == 0)
		{
			propagate(panel,"NoOpponentFound", disable);
			return;
		}
		
		
		
		// With int arguments Random.Range excludes the upper bound, so with 3 enemies the index is
		// 0, 1 or 2.
		GameUnit opp = sens.enemyInRange[Random.Range(0, sens.enemyInRange.Count)].gameUnit;
		if(opp != null)
		{
			propagateGameUnit(panel,opp,"Weaker",false);
			propagateGameUnit(panel,opp,"Stronger",false);
			propagateGameUnit(panel,opp,"Random",false);
			propagate(panel,"OpponentFound", disable);
		}
		
	}

	public override void onDeactivate(Panel panel)
	{

		EasingManager.removeEasingGroup("SAI_"+myGameUnit.getID());
		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
