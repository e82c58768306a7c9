/*
 * Relays this collider's trigger and collision enter/exit callbacks to handlers named with an
 * added "Ex" suffix on this GameObject and its parents.
 */
using UnityEngine;

[AddComponentMenu("PlanetGrind/Collidatore")]
public class Collidatore : MonoBehaviour {

	public GameUnitConnector connector;

	public void OnTriggerEnter(Collider other){

		// DontRequireReceiver lets the message pass silently when no object up the hierarchy
		// defines the handler.
		this.SendMessageUpwards("OnTriggerEnterEx",other,SendMessageOptions.DontRequireReceiver);

	}
	public void OnTriggerExit(Collider other){
		this.SendMessageUpwards("OnTriggerExitEx",other,SendMessageOptions.DontRequireReceiver);
	}
	public void OnCollisionEnter(Collision collision){
		this.SendMessageUpwards("OnCollisionEnterEx",collision,SendMessageOptions.DontRequireReceiver);
	}
	public void OnCollisionExit(Collision collision){
		this.SendMessageUpwards("OnCollisionExitEx",collision,SendMessageOptions.DontRequireReceiver);
	}
	
    
	

}
