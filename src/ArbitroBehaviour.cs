/*
 * Sets up a character like the base Initialize, but it also stops any running clip, starts its own
 * idle clip and uses different walk and idle clip names.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArbitroBehaviour : CharacterBehaviour {

	public override void Initialize(bool _needPathFinder, bool _useDepthMapForZ){
		useDepthMapForZ = _useDepthMapForZ;
		needPathFinder = _needPathFinder;
		currentPath = new List<PathFinderNode>();
		requestedPath = new List<PathFinderNode>();
		xSign = 1;
		SetWalkNormal();
		MyStopAnimation();
		
		PlayAnim("IDLE-Campo01", false);
		
		Transform clickablesTrans = transform.FindChild("Clickables");
		myClickables = new Dictionary<string, BoxCollider>();
		
		if( clickablesTrans != null  ) {
			for( int i = 0; i < clickablesTrans.childCount; i++ ) {
				// Child names are stored as they are, without the upper-casing the base version
				// applies, so lookups must match their case; a duplicate child name throws from
				// Dictionary.Add.
				myClickables.Add( clickablesTrans.GetChild(i).name, clickablesTrans.GetChild(i).GetComponent<BoxCollider>() );
			}
		}
	}
	
	public override void SetWalkNormal(){
		currentWalkAnim = "WALK";
		currentIdleAnim = "IDLE-Campo01";
	}
	
	
	
}
