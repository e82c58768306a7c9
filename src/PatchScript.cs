/*
 * Holds a Renderer reference set in the editor and has no behaviour.
 */
using UnityEngine;

public class PatchScript : MonoBehaviour {

	public Renderer myRenderer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
