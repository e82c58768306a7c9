/*
 * Moves a character back and forth horizontally without pathfinding, bobbing it with a sine of
 * real time. Each frame it also depth-sorts and scales the character from the walkman's depth map.
 * Passing 20 units from x 0 in either direction reverses the direction, steps the character back
 * once and picks a new speed between 3 and 5.
 */
using System;
using UnityEngine;

public class CalciatoreBehaviour : CharacterBehaviour {
	
	public float direction, minmax, speed, myNewY;
	private Vector3 startPos;

	void Start () {
		xSign = 1;
		needPathFinder = false;
		MyStopAnimation();
		PlayAnim("WALK", false);
		
		direction = -1f;
		minmax = 20f;
		speed = 5f;
		
		startPos = transform.position;
	}
	
	void Update () {
		
		transform.Translate(new Vector3(direction * speed, Mathf.Sin(Time.realtimeSinceStartup), 0) * Time.deltaTime);
		
		if(Mathf.Abs(transform.position.x) > minmax) {
			direction = -direction;
			transform.Translate(new Vector3(direction * speed, Mathf.Sin(Time.realtimeSinceStartup), 0) * Time.deltaTime);
			speed = UnityEngine.Random.Range(3f, 5f);
			myNewY = startPos.y + UnityEngine.Random.Range(-2f, 2f);
		}
		
		//rendo più piccolo
		float curDepth = myCurrentWalkman.GetDepthFromWorldPos(new Vector2(transform.position.x, transform.position.y));
		
		// Depth 0 gives z -10 + zOffset and depth 1 gives z -20 + zOffset; the scale grows by half
		// the depth, so depth 1 is 1.5 times the size, mirrored by -direction.
		transform.position = new Vector3(transform.position.x, transform.position.y, (1f-curDepth) * 10f - 20 + zOffset);
		transform.localScale = new Vector3(-direction, 1, 1) + new Vector3(-direction, 1, 1) * (curDepth/2) ;
	}
}
