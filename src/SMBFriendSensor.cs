/*
 * Turns FRIENDINRANGE messages into outputs: ENTER goes to EnterRange and EXIT goes to ExitRange,
 * and both pass the DisableAfterTrigger setting on. Other messages are ignored.
 */
using UnityEngine;
using Spaghetti;

public class SMBFriendSensor:SpaghettiStateBehaviour 
{	

	
	public SMBFriendSensor()
	{
		receiveMessages = true;
		
	}
	
	public override void onActivate(Panel panel)
	{
		
	}
	
	

	
	
	public override void onDeactivate(Panel panel)
	{

		
	}
	
	public void onPanelUpdate(Panel panel)
	{
		
	}
	
	
	public override void onMessageReceived(Panel panel, MDMessage message)
	{
		
		
		// The setting is reread for every message, so a change to the slot applies from the next
		// one.
		bool disableAfterTrigger = panel.FindSlot("DisableAfterTrigger").GetDataBool();
		
		if(("FRIENDINRANGE" == message.messageType) && message.messageDataString == "ENTER")
			{
				this.propagate(panel, "EnterRange",disableAfterTrigger);
				
			}
			else if(("FRIENDINRANGE" == message.messageType) && message.messageDataString == "EXIT")
			{
				this.propagate(panel, "ExitRange",disableAfterTrigger);
				
			}
		
		
	}
	
}
