/*
 * Scrolls a material's texture sideways by adding speed times the frame time to its offset every
 * frame.
 */
using UnityEngine;

public class SfondoScroller : MonoBehaviour {

	public Material material;
	public float speed;

	float x = 0f;

	// Use this for initialization
	void Start () {
		x = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		x += Time.deltaTime*speed;
		material.mainTextureOffset = new Vector2(x,0);


	}


}
