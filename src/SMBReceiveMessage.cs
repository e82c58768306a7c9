/*
 * Fires OnMessageReceived when an incoming message matches the configured type and data, and
 * passes the DisableAfterReceive setting on.
 */
using UnityEngine;
using Spaghetti;

public class SMBReceiveMessage:SpaghettiStateBehaviour 
{	
	public SMBReceiveMessage()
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
		
		string mt = panel.FindSlot("MessageType").GetDataString();
		string md = panel.FindSlot("MessageData").GetDataString();
		bool disableAfterReceive = panel.FindSlot("DisableAfterReceive").GetDataBool();
		
		
		
		// An empty MessageData slot matches any data for that type; otherwise the data must be
		// equal. So with type HIT and data "A", a HIT message carrying "B" is ignored.
		if(mt == message.messageType && md == string.Empty)
			{
				propagate(panel, "OnMessageReceived",disableAfterReceive);
				
			}
			else if(mt == message.messageType && md == message.messageDataString)
			{
				propagate(panel, "OnMessageReceived",disableAfterReceive);
			}
		
		
	}	
	
	
	
	
	
}
