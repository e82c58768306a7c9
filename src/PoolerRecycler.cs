using UnityEngine;

/// <summary>
/// This class deactivates the object after a specific amount of time
/// in seconds has passed
/// </summary>
public class PoolerRecycler : MonoBehaviour {
	
	/** Time until this object deactivation, in seconds */
	public float lifeTime;
	
	/** Hand-outs so far; a timer frees the object only on its own hand-out */
	int handOuts;

	//--------------------------------------------------------------------------
	// Sent by the pooler each time it hands the object out
	void OnObjectActivated () {
		int handOut = ++handOuts;
		Easing.easeFloat(0.0f, 1.0f, lifeTime, EasingType.Linear).setOnEasingComplete(delegate {
			if (handOut == handOuts) ResourceManager.freeGameObject(gameObject);
		});
	}
	
	//--------------------------------------------------------------------------
	// Update is called once per frame
	void Update () {
		
	}

	
}
