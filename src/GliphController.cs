/*
 * Displays one program glyph. setGliph and changeGliph pick a texture from gliphs and put it on
 * the renderer's second material, and gliphIndex keeps that choice for CompilerController to read
 * back. While hv is set, Update wobbles the object around startingPos, which hover captures.
 */
using UnityEngine;

public class GliphController : MonoBehaviour {

	public Texture2D[] gliphs;
	[HideInInspector]
	public int gliphIndex = 1;

	public bool hv;
	public Vector3 startingPos;
	public Vector3 displacement;
	private float hoverTimeout;


	public float timedisp;

	// Use this for initialization
	void Start () {
		// Random.value times Random.value lies in 0 to 1, so each glyph wobbles at its own rate
		// between 0.3 and 1.3.
		timedisp = Random.value * Random.value*1+.3f;
	}
	
	// Update is called once per frame
	void Update () {
		if( !hv ){
			return;
		}
		transform.position = startingPos+ new Vector3(Mathf.Sin(Time.time*timedisp)*.05f,Mathf.Cos(Mathf.Sin(Time.time*.2f*timedisp))*.05f,Mathf.Sin(Mathf.Cos(Time.time*.2f*timedisp))*.05f);
		hoverTimeout-=Time.deltaTime;
	}


	public void hover(){
		this.hv = true;
		startingPos = transform.position;
	}

	public void unHover(){
		this.hv = false;
	}

	public void setGliph(int type){
		gliphIndex = type;
		renderer.materials[1].SetTexture("_MainTex",gliphs[gliphIndex]);
	}

	public void changeGliph(){
		gliphIndex = ( gliphIndex + 1 ) % gliphs.Length;
		renderer.materials[1].SetTexture("_MainTex",gliphs[gliphIndex]);
	}


}
