/*
 * Replaces the base walking step with a variant that always plays a fixed walk clip and picks the
 * facing once before each segment. A path is walked from its last index down to index 0, and each
 * segment eases over 0.08 seconds. A collision turns the character back along up to two nodes it
 * has already visited.
 */
using UnityEngine;
using System.Collections.Generic;

public class BidelloBehaviour : CharacterBehaviour {
	
	public override void DoTheWalkingStuff(){
		if( iCollide && !gettingOut ) {
			Debug.Log("FIST COLLIDE");
			MyStopAnimation();
			// On a collision the path is rebuilt as a retreat from the current node to the nodes
			// walked one and two steps earlier, with indices clamped at the path's end. For
			// example, currentNode 5 in an 8-node path stores nodes 7, 6, 5 and walks 5 to 6 to 7.
			PathFinderNode n0 = currentPath[currentNode];
			PathFinderNode n1 = currentPath[Mathf.Clamp(currentNode +1, 0, currentPath.Count - 1)];
			PathFinderNode n2 = currentPath[Mathf.Clamp(currentNode +2, 0, currentPath.Count - 1)];
			newPathRequested = true;
			walking = false;
			gettingOut = true;
			requestedPath = new List<PathFinderNode>();
			requestedPath.Add(n2);
			requestedPath.Add(n1);
			requestedPath.Add(n0);
		}
		
		//if we have a new path we replace the current path with the one we got
		if (newPathRequested && !walking && !walkingToNode && requestedPath != null){
			Debug.Log("NEW PATH");
			currentPath.Clear(); 
			foreach(PathFinderNode i in requestedPath) {
				currentPath.Add(i);
			}
			//we set where we are on the path and set the number of nodes in path on this behaviour globally
			currentNode = currentPath.Count-1;
			newPathRequested = false;
			walking = true;
		}
		
		//if we have a path and the follow functionnality is activated
		if (walking && !walkingToNode){
			Vector3 targetNode = new Vector3(myCurrentWalkman.wmX2wo(currentPath[currentNode].X), myCurrentWalkman.wmY2wo(currentPath[currentNode].Y),0);	
			Vector3 targetNode1 = new Vector3 (myCurrentWalkman.wmX2wo (currentPath [currentNode-1].X), myCurrentWalkman.wmY2wo (currentPath [currentNode-1].Y), 0);
			
			int animIdx0 = currentNode;
			int animIdx1 = currentNode-1;
		
			// The facing comes from the x values of the segment's two nodes; equal x keeps the
			// previous sign, and invertedDirection flips the result.
			if (currentPath [animIdx0].X > currentPath [animIdx1].X) 
				xSign = 1;
			else if (currentPath [animIdx0].X < currentPath [animIdx1].X) 
				xSign = -1;
			
			if (invertedDirection) 
				xSign = -xSign;
			
			Easing.easeVector3( targetNode, targetNode1, 0.08f, EasingType.Linear ).setOnEasingProgressVector3(
				(es,val)=>{
				PlayAnim ("WALK-Campo", true);
				transform.position = val;
				walkingToNode = true;
			} ).setOnEasingComplete(
				()=>{
				walkingToNode = false;
				// Index 0 is reached by the segment that starts at index 1, so the walk ends when
				// currentNode is 1, unless a new path waits to be swapped in.
				if( currentNode > 1) {
					currentNode--;	
				}
				else if(!newPathRequested) {
					pathFindingFinito = true;
					walking = false;
					gettingOut = false;
					iCollide = false;
					PlayAnim("IDLE", false);
					// Exposes the completion tag that was stored when the walk was requested.
					onWalkFinished = setOnWalkFinished;
					Debug.Log("PF finito da update. Settata OnWalkFinished: "+onWalkFinished);
				}
			});
		}
	}
}
