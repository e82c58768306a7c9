/*
 * Gives the ground height under a world point, and in debug mode spawns a debug cube once. Self
 * finds the scene instance the first time it is read. The height lookup casts a ray straight down
 * against the layer mask and returns the hit's y, or 0 when nothing is hit.
 */
using UnityEngine;

public class TheTerrain2 : MonoBehaviour {


	public bool debug;
	
	public bool _____DEBUG_____;
	public GameObject debugCube;
	public GameObject myCube;
	
	
	
	public bool initialized;
	
	public float myX;
	public float myZ;
	
	
	// -- singleton
	protected static TheTerrain2 _self;
	
	public static TheTerrain2 Self
	{
		get
		{
			if( _self == null )
				_self = ( TheTerrain2 )FindObjectOfType( typeof( TheTerrain2 ) );
			return _self;
		}
	}
	
	// Use this for initialization
	void Start () {
		
		// Other code may call Initialize before Start, and the flag keeps it from running twice.
		if(!initialized){
			Initialize();
		}
		
	}
	
	
	public void Initialize(){
		
		if(debug){
			myCube = (GameObject)Instantiate(debugCube,Vector3.zero,Quaternion.identity);
		}
		
		
		
		initialized=true;
		
	}
	
	
	
	public float GetTerrainHeightAtWorldPoint(float x, float z){
		
		RaycastHit hit;
		int hitMask = LayerMask.NameToLayer("Terreno");
		hitMask = 4096;
		
		
		
		// The ray starts at y 3000, so ground above that height is not found.
		bool check = Physics.Raycast(new Vector3(x,3000,z), -Vector3.up , out hit , Mathf.Infinity , hitMask );
		if(check){
			return hit.point.y;
		}
		return 0;
		
	}
	
}
