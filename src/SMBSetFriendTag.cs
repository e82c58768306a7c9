/*
 * Adds or removes up to five friend tags on the unit's Sensors, with SetUnset choosing which, then
 * propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBSetFriendTag:SpaghettiStateBehaviour 
{	
	
	

	public override void onActivate(Panel panel)
	{

		Sensors sens = myGameUnit.gameObject.GetComponent<Sensors>();
		
		// A unit without Sensors only propagates, and no tag changes.
		if(sens == null)
		{
			propagate(panel, "Propagate");
			return;
		}
		
		bool setUnset = panel.FindSlot("SetUnset").GetDataBool();
		
		string friendTag1 = panel.FindSlot("FriendTag1").GetDataString();
		string friendTag2 = panel.FindSlot("FriendTag2").GetDataString();
		string friendTag3 = panel.FindSlot("FriendTag3").GetDataString();
		string friendTag4 = panel.FindSlot("FriendTag4").GetDataString();
		string friendTag5 = panel.FindSlot("FriendTag5").GetDataString();
		
		
		// Each slot is checked and passed in trimmed form, so " elf " becomes "elf" and a blank or
		// whitespace-only slot makes no call.
		if(friendTag1.Trim() != string.Empty)
			sens.setFriendTag(friendTag1.Trim(), setUnset);
	
		if(friendTag2.Trim() != string.Empty)
			sens.setFriendTag(friendTag2.Trim(), setUnset);
		
		if(friendTag3.Trim() != string.Empty)
			sens.setFriendTag(friendTag3.Trim(), setUnset);
		
		if(friendTag4.Trim() != string.Empty)
			sens.setFriendTag(friendTag4.Trim(), setUnset);
		
		if(friendTag5.Trim() != string.Empty)
			sens.setFriendTag(friendTag5.Trim(), setUnset);
		
		
		
		propagate(panel, "Propagate");
		
	}
	

	
	
	public override void onDeactivate(Panel panel)
	{
		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
