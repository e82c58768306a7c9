/*
 * On Awake, hands this scene-placed object and its unit ID to the factory to become a game unit;
 * an empty ID skips this.
 */
using UnityEngine;

[AddComponentMenu("PlanetGrind/GameUnitAutoInit")]
public class GameUnitAutoInit : MonoBehaviour {
	
	public string GameUnitID;

	// Use this for initialization
	void Awake () {
		if(GameUnitID != string.Empty)
		{
			GameUnitFactory._instantiateGameUnit(this.gameObject, GameUnitID, Vector3.zero, Quaternion.identity);
		}
	}
	
	void Start(){
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
