/*
 * On Awake, spawns the low-poly prefab at this position when Platforms.platform is iPhone, and the
 * high-poly prefab on every other platform.
 */
using UnityEngine;

public class MeshSwapExample : MonoBehaviour {
	public GameObject highPolyObject;
	public GameObject lowPolyObject;
	
	void Awake() {
		// Check platform, instance the appropriate object
		if (Platforms.platform == Platform.iPhone) {
			Instantiate(lowPolyObject,transform.position,Quaternion.identity);
		}
		else {
			Instantiate(highPolyObject,transform.position,Quaternion.identity);
		}
	}
}
