/*
 * Scrolls an object left at one tenth of its starting height per second, and moves it to x 15 once
 * it reaches x -25.
 */
using UnityEngine;

public class CloudBehaviour : CharacterBehaviour {

	public float direction;
	private float speed, min = 25, max = 15;
	private Vector3 startPos;

	void Start () {
		xSign = 1;
		needPathFinder = false;
		direction = -1f;
		startPos = transform.position;
		speed = startPos.y/10f;
	}
	
	void Update () {
		transform.Translate(new Vector3(direction * speed, 0, 0) * Time.deltaTime);
		if( transform.position.x <= -min) {
			transform.position = new Vector3(max, transform.position.y, transform.position.z);
		}
	}
}
