/*
 * Adds or removes up to five tags on the unit itself, as SetUnset chooses, then propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBSetTag:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{

		
		bool setUnset = panel.FindSlot("SetUnset").GetDataBool();
		
		string tag1 = panel.FindSlot("Tag1").GetDataString();
		string tag2 = panel.FindSlot("Tag2").GetDataString();
		string tag3 = panel.FindSlot("Tag3").GetDataString();
		string tag4 = panel.FindSlot("Tag4").GetDataString();
		string tag5 = panel.FindSlot("Tag5").GetDataString();
		
		// When SetUnset is true, tag is called for each filled slot; when it is false, untag is
		// called instead. A slot that is blank or only whitespace is skipped.
		if(setUnset)
		{
			if(tag1.Trim() != string.Empty)
				myGameUnit.tag(tag1);
		
			if(tag2.Trim() != string.Empty)
				myGameUnit.tag(tag2);
		
			if(tag3.Trim() != string.Empty)
				myGameUnit.tag(tag3);
			
			if(tag4.Trim() != string.Empty)
				myGameUnit.tag(tag4);
		
			if(tag5.Trim() != string.Empty)
				myGameUnit.tag(tag5);
		}else
		{
			if(tag1.Trim() != string.Empty)
				myGameUnit.untag(tag1);
		
			if(tag2.Trim() != string.Empty)
				myGameUnit.untag(tag2);
		
			if(tag3.Trim() != string.Empty)
				myGameUnit.untag(tag3);
			
			if(tag4.Trim() != string.Empty)
				myGameUnit.untag(tag4);
		
			if(tag5.Trim() != string.Empty)
				myGameUnit.untag(tag5);
		}
		
		// Propagation happens whichever branch ran, even when every slot was blank.
		propagate(panel, "Propagate");
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
