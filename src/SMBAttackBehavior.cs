/*
 * Copies six behaviour switches from the panel onto the unit's SimpleMover in one step, replacing
 * its attack, seek, flee, wander, hover and face-enemy flags, then propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBAttackBehavior:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		
		SimpleMover sm = myGameUnit.gameObject.GetComponent<SimpleMover>();
		bool attack = panel.FindSlot("AttackOpponent").GetDataBool();
		bool seek = panel.FindSlot("FollowOpponent").GetDataBool();
		bool flee = panel.FindSlot("FleeOpponent").GetDataBool();
		bool wander = panel.FindSlot("Wander").GetDataBool();
		bool hover = panel.FindSlot("Hover").GetDataBool();
		bool faceEnemy = panel.FindSlot("FaceOpponent").GetDataBool();
		
		
		
		// A unit without a mover returns before propagating, so nothing downstream fires.
		if(sm == null)return;
		
		sm.attack  = attack;
		sm.seek = seek;
		sm.flee = flee;
		sm.wandering = wander;
		sm.faceEnemy = faceEnemy;
		sm.hovering = hover;
		
		propagate(panel,"Propagate",true);
		
		
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	
}
