/*
 * Sends a message from this unit with trimmed type and data, either to every unit or to those
 * matching up to five tags, then propagates.
 */
using UnityEngine;
using Spaghetti;

public class SMBSendMessage:SpaghettiStateBehaviour 
{	
	
	
	public override void onActivate(Panel panel)
	{


		string mType = panel.FindSlot("MessageType").GetDataString().Trim();
		string mData = panel.FindSlot("MessageData").GetDataString().Trim();
		
		
		string tag1 = panel.FindSlot("Tag1").GetDataString().Trim();
		string tag2 = panel.FindSlot("Tag2").GetDataString().Trim();
		string tag3 = panel.FindSlot("Tag3").GetDataString().Trim();
		string tag4 = panel.FindSlot("Tag4").GetDataString().Trim();
		string tag5 = panel.FindSlot("Tag5").GetDataString().Trim();
		
		

		// The message is broadcast only when all five tags are blank after trimming. Otherwise all
		// five tags, empty ones included, go into the group array, so a lone Tag1 of "enemy" sends
		// {"enemy","","","",""}.
		if(tag1 == string.Empty && tag2 == string.Empty && tag3 == string.Empty && tag4 == string.Empty && tag5 == string.Empty)
		{
			MessageDispatcher.Self.broadcastMessage(myGameUnit.getID (),
													mType,
													mData);			
		}
		else
		{
			MessageDispatcher.Self.sendMessageToGroup(myGameUnit.getID (),
													mType,
													mData,
													new string[] {tag1, tag2, tag3, tag4, tag5});		
		}
		
		
		propagate(panel, "Propagate");

		
	}
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
}
