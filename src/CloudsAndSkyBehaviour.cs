/*
 * Rewrites the object's position with its own coordinates every frame.
 */
using UnityEngine;

public class CloudsAndSkyBehaviour : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
	}
}
