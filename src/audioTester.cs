/*
 * MonoBehaviour with an empty Start, so attaching it changes nothing.
 */
using UnityEngine;

public class audioTester : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
