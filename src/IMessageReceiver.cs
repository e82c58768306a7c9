/*
 * Contract for components that hold an integer ID and receive MDMessage objects.
 */
using UnityEngine;

// componenti che ricevono messaggi
public interface IMessageReceiver {

	void setID(int id);
	int getID();

	void onMessageReceived(MDMessage message);



}
