using UnityEngine;

/// <summary>
/// This class deactivates the object after a specific amount of time
/// in seconds has passed
/// </summary>
public class PoolerRecycler : MonoBehaviour {
	
	/** Time until this object deactivation, in seconds */
	public float lifeTime;
	
	//--------------------------------------------------------------------------
	// Use this for initialization
	void Start () {
		Easing.easeFloat(0.0f, 1.0f, lifeTime, EasingType.Linear).setOnEasingComplete(delegate {
			ResourceManager.freeGameObject(gameObject);
		});
	}
	
	//--------------------------------------------------------------------------
	// Update is called once per frame
	void Update () {
		
	}

	
}
