/*
 * Drives a character across a walkmap. A grid path is found from world positions, then followed
 * node by node with short linear eases while a vector movie clip plays the walk and idle clips.
 * Update builds the pathfinder once the WalkMan has a walkmap, sets z and scale from the depth
 * map, throttles click requests and runs the walking step. Path requests run as coroutines that
 * fill requestedPath and set newPathRequested, and the walking step swaps the new path in only
 * between segments. The onWalkFinished and onAnimFinished tags report completion.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Simple Pathfinding
public class CharacterBehaviour : MonoBehaviour {
	
	public bool needPathFinder;
	public bool initialized = false;
	
	//pathfinding
	private PathFinderFast myPathFinder;
	private byte[,] myWalkmapArray;
	int h = 0;
	int w = 0;
	
	/// <summary>
	/// Paths are walked from the last index toward index 0; currentNode is the index the running
	/// segment starts from.
	/// </summary>
	public List<PathFinderNode> currentPath, requestedPath;
	
	public Dictionary<string, BoxCollider> myClickables;
	
	//walkcharacter
	public int currentNode;
    /// <summary>
    /// walking means a path is being followed and walkingToNode that a segment ease is running;
    /// together they decide when a new path may be swapped in.
    /// </summary>
    public bool walking, walkingToNode, waitForFinishWalking, newPathRequested;
	public WalkMan myCurrentWalkman;
	public MovieClipBehaviour myMCB;
	public string currentAnim;
	public string currentAnimForFinished;
	//movieclip
	private string channelForWalkmap = "R";
    public int xSign;
	public bool withBarra;
	//offset sulla z
	public float zOffset;
	public bool invertedDirection;
	/// <summary>
	/// The set fields hold the tag for a pending walk or clip; it is copied into the matching on
	/// field when the walk ends or the clip stops.
	/// </summary>
	public string setOnWalkFinished, setOnAnimFinished;
	public string onWalkFinished, onAnimFinished;
	public bool Clicked, pathFindingFinito;
	public int forcedDirection;
	public bool forceDirection;
	/// <summary>
	/// animazione attiva fissa o continua su il target raggiunto
	/// </summary>
	public bool useDepthMapForZ;
	//indica se il player collide con NPC
	public bool iCollide;
	public bool gettingOut;
	private Vector3 destination;
	public bool finito;
	private float findPathElapsed;
	
	public string currentWalkAnim;
	public string currentIdleAnim;
	
	public bool debug = false;

	void Start () {
	
	}
	
	
	public virtual void SetWalkNormal(){
		currentWalkAnim = "WALK";
		currentIdleAnim = "IDLE";
	}
	
	public void ActivateClickable(string _clickableName) {
		BoxCollider collid = null;
		myClickables.TryGetValue(_clickableName, out collid);
		if(collid != null){
			collid.enabled = true;
		}
	}
	public void DeactivateClickable(string _clickableName) {
		BoxCollider collid = null;
		myClickables.TryGetValue(_clickableName, out collid);
		if(collid != null) {	
			collid.enabled = false;
		}
	}
	public void DeactivateAllMyClickables(){
		foreach(KeyValuePair<string, BoxCollider> kv in myClickables) {
			kv.Value.enabled = false;	
		}
	}
	public void ActivateAllMyClickables(){
		foreach(KeyValuePair<string, BoxCollider> kv in myClickables) {
			kv.Value.enabled = true;	
		}
	}
	public void DeactivateAndHide() {
		transform.position = new Vector3(-100, 0, 0);
		myMCB.movieClip.stop();
	}
	
	
	#region API
	
	/// <summary>
	/// Must be called before walking or using clickables, because it allocates the path lists and
	/// the clickables map. Child names are upper-cased, so names passed to ActivateClickable must
	/// be upper case; a duplicate child name throws.
	/// </summary>
	public virtual void Initialize(bool _needPathFinder, bool _useDepthMapForZ){
		useDepthMapForZ = _useDepthMapForZ;
		needPathFinder = _needPathFinder;
		currentPath = new List<PathFinderNode>();
		requestedPath = new List<PathFinderNode>();
		xSign = 1;
		SetWalkNormal();
		
		Transform clickablesTrans = transform.FindChild("Clickables");
		myClickables = new Dictionary<string, BoxCollider>();
		
		if( clickablesTrans != null  ) {
			for( int i = 0; i < clickablesTrans.childCount; i++ ) {
				myClickables.Add( clickablesTrans.GetChild(i).name.ToUpper(), clickablesTrans.GetChild(i).GetComponent<BoxCollider>() );
			}
		}
	}
	
	public void SetCurrentWalkman(WalkMan _wm) {
		myCurrentWalkman = _wm;
	}
	
	
	/// <summary>
	/// Called once from Update after the WalkMan has a walkmap; path requests need needPathFinder
	/// set.
	/// </summary>
	public void InitializePathfinder() {
		if(!needPathFinder) {return;}
		myPathFinder = new PathFinderFast(myCurrentWalkman.myWalkmapArray);
		
		// A Manhattan heuristic with diagonals and a penalty for changing direction favours
		// straighter paths, and the search is capped at a limit of 50000.
		myPathFinder.Formula = HeuristicFormula.Manhattan;
        myPathFinder.Diagonals = true;	
        myPathFinder.HeavyDiagonals = false;
        myPathFinder.HeuristicEstimate = 0;
        myPathFinder.PunishChangeDirection = true;
        myPathFinder.TieBreaker = false;
        myPathFinder.SearchLimit = 50000;
        myPathFinder.ReopenCloseNodes = false;
	}
	
	public List<PathFinderNode> WalkFromHereToThereWorldSpace(Vector3 _start, Vector3 _end) {
		// Grid rows are counted from the opposite end to world y, so y is flipped; for example,
		// with a height of 100, wo2wmY returning 10 becomes grid row 89.
		int sX = myCurrentWalkman.wo2wmX(_start.x);
		int sY = myCurrentWalkman.walkmap.height - myCurrentWalkman.wo2wmY(_start.y) - 1;
        int fX = myCurrentWalkman.wo2wmX(_end.x);
		int fY = myCurrentWalkman.walkmap.height - myCurrentWalkman.wo2wmY(_end.y) - 1;
        return myPathFinder.FindPath(sX, sY, fX, fY);
	}
	
	
	#endregion
	
	#region MONOBEHAVIOUR CALLS
	void Update () {
		if( !initialized && myCurrentWalkman != null && myCurrentWalkman.walkmap != null ) {
			InitializePathfinder();
			initialized = true;
		}
		// While the clip is stopped, currentAnim is cleared so the same clip can be replayed, and
		// the pending clip tag is published every frame.
		if( myMCB != null && myMCB.movieClip != null  ){
			if( !myMCB.movieClip.isPlaying ) {
				currentAnim = string.Empty;
				onAnimFinished = setOnAnimFinished;
			}
		}
		if( useDepthMapForZ ){
			float curDepth = myCurrentWalkman.GetDepthFromWorldPos(new Vector2(transform.position.x, transform.position.y));
			// Depth 0 maps to z -10 and depth 1 to z -20, and the scale is 1 plus half the depth
			// times the level's global multiplier, mirrored by xSign. For example, depth 0.4 with
			// a multiplier of 1 gives z -14 and scale 1.2.
			transform.position = new Vector3(transform.position.x, transform.position.y, (1f-curDepth) * 10f - 20f);
			transform.localScale = new Vector3(xSign, 1, 1) + new Vector3(xSign, 1, 1) * (curDepth/2) * LevelMan.S.globalScaleMUL;
		}
		
		// Click-driven searches run at most once every 0.5 seconds and are held back while the
		// character is backing out of a collision.
		findPathElapsed += Time.deltaTime;
		if(Clicked && !gettingOut && findPathElapsed >= 0.5f) {
			findPathElapsed = 0f;
			Clicked = false;
			StartCoroutine(FindPath(destination));
		}
		DoTheWalkingStuff();
	}
	
	#endregion
	
	#region Public Method
	/// <summary>
	/// METODI PUBBLICI
	/// </summary>
	
	public void FindPathWorldSpace(Vector3 _destination, string _setOnWalkFinished) {
		setOnWalkFinished = _setOnWalkFinished;
		findPathElapsed = 0;
		pathFindingFinito = false;
		StartCoroutine(internalFindPathWorldSpace(_destination));
	}
	public void FindPathWorldSpace(Vector3 _destination) {
		setOnWalkFinished = string.Empty;
		findPathElapsed = 0;
		pathFindingFinito = false;
		StartCoroutine(internalFindPathWorldSpace(_destination));
	}
	/// <summary>
	/// The screen point is converted through CameraMan's camera, so the camera must already be
	/// attached to a scene.
	/// </summary>
	public void FindPathScreenSpace(Vector3 _destination) {
		setOnWalkFinished = string.Empty;
		findPathElapsed = 0;
		pathFindingFinito = false;
		StartCoroutine(internalFindPathWorldSpace(CameraMan.S.ScreenToWorldPoint(_destination)));
	}
	public void FindPathScreenSpace(Vector3 _destination, string _setOnWalkFinished) {
		setOnWalkFinished = _setOnWalkFinished;
		findPathElapsed = 0;
		pathFindingFinito = false;
		StartCoroutine(internalFindPathWorldSpace(CameraMan.S.ScreenToWorldPoint(_destination)));
	}
	
	public void ResetWalkFinishedStatus() {
		onWalkFinished = string.Empty;
		setOnWalkFinished = string.Empty;
	}
	public void ResetAnimFinishedStatus() {
		onAnimFinished = string.Empty;
		setOnAnimFinished = string.Empty;
	}
	
	#endregion

	#region Private Methods
	
	public virtual void DoTheWalkingStuff(){
		// A collision rebuilds the path as a retreat from the current node to the nodes walked one
		// and two steps earlier, and gettingOut blocks new click searches until that retreat ends.
		if( iCollide && !gettingOut ) {
			Debug.Log("FIST COLLIDE");
			MyStopAnimation();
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
			if(debug) {Debug.Log("NEW PATH");}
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
			
			// Each segment takes 0.08 seconds whatever its length. The facing is set on every
			// progress callback: a forced direction wins, otherwise the sign follows the change in
			// x, is kept when x is equal and is flipped when invertedDirection is set.
			Easing.easeVector3( targetNode, targetNode1, 0.08f, EasingType.Linear ).setOnEasingProgressVector3(
				(es,val)=>{
					if(forceDirection) {
						xSign = forcedDirection;
					}
					else {
						if (currentPath [animIdx0].X > currentPath [animIdx1].X) 
							xSign = 1;
						else if (currentPath [animIdx0].X < currentPath [animIdx1].X) 
							xSign = -1;
						
						if (invertedDirection) 
							xSign = -xSign;
					}
					PlayAnim (currentWalkAnim, false);
					transform.position = val;
					walkingToNode = true;
				} ).setOnEasingComplete(
				()=>{
					walkingToNode = false;
					// The segment from index 1 to index 0 is the last one; after it, unless a new path
					// waits to be swapped in, the character idles, clears its collision state and
					// publishes the walk tag.
					if( currentNode > 1) {
						currentNode--;	
					}
					else if(!newPathRequested) {
						pathFindingFinito = true;
						walking = false;
						gettingOut = false;
						iCollide = false;
						PlayAnim(currentIdleAnim, false);
						onWalkFinished = setOnWalkFinished;
						if(debug) {
							Debug.Log("PF finito da update. Settata OnWalkFinished: "+onWalkFinished);
						}
					}
				});
		}
	}
	
	/// <summary>
	/// Plays a clip with a fixed facing and registers a tag to publish when it stops; the pending
	/// tag is reset even when this clip is already current.
	/// </summary>
	public void PlayAnim(string _anim, int _direction, string _setOnAnimFinished){
		onAnimFinished = string.Empty;
		setOnAnimFinished = _setOnAnimFinished;
		if(currentAnim == _anim){return;}
		forceDirection = true;
		forcedDirection = _direction;
		xSign = _direction;
		currentAnim = _anim;
		currentAnimForFinished = _anim;
		myMCB.movieClip.gotoAndPlay(_anim);
	}
	
	public void PlayAnim(string _anim, bool _invertdirection) {
		// A replay of the current clip is skipped only while it is still playing.
		if(myMCB.movieClip.isPlaying && currentAnim == _anim){return;}
		invertedDirection = _invertdirection;
		forceDirection = false;
		if(invertedDirection)
			xSign = -xSign;
		myMCB.movieClip.gotoAndPlay(_anim);
		currentAnim = _anim;
	}

	public void PlayAnim(string _anim, int _direction) {
		if(myMCB.movieClip.isPlaying && currentAnim == _anim){return;}
		forcedDirection = _direction;
		forceDirection = true;
		xSign = _direction;
		myMCB.movieClip.gotoAndPlay(_anim);
		currentAnim = _anim;
	}
	
	public void PlayIdleAnim() {
		if(myMCB.movieClip.isPlaying && currentAnim == currentIdleAnim){return;}
		forceDirection = false;
		invertedDirection = false;
		myMCB.movieClip.gotoAndPlay(currentIdleAnim);
		currentAnim = currentIdleAnim;
	}
	
	public void PlayAnim(string _anim) {
		if(myMCB.movieClip.isPlaying && currentAnim == _anim){return;}
		forceDirection = false;
		invertedDirection = false;
		myMCB.movieClip.gotoAndPlay(_anim);
		currentAnim = _anim;
	}
	
	public void PlayAnimAndStop(string _anim) {
		if(myMCB.movieClip.isPlaying && currentAnim == _anim){return;}
		invertedDirection = false;
		forceDirection = false;
		myMCB.movieClip.gotoAndStop(_anim);
		currentAnim = _anim;
	}

	public void PlayAnimAndStop(string _anim, bool _invertdirection) {
		if(myMCB.movieClip.isPlaying && currentAnim == _anim){return;}
		invertedDirection = _invertdirection;
		forceDirection = false;
		if(invertedDirection)
			xSign = -xSign;
		myMCB.movieClip.gotoAndStop(_anim);
		currentAnim = _anim;
	}
	
	public void PlayAnimAndStop(string _anim, int _direction) {
		if(myMCB.movieClip.isPlaying && currentAnim == _anim){return;}
		forceDirection = true;
		forcedDirection = _direction;
		xSign = _direction;
		myMCB.movieClip.gotoAndStop(_anim);
		currentAnim = _anim;
	}
	
	public void MyStopAnimation() {
		myMCB.movieClip.stop();
	}
	
	/// <summary>
	/// Waits one frame, then searches from the node the running segment is heading to, or from the
	/// current position when idle. Results of two nodes or fewer are dropped.
	/// </summary>
	private IEnumerator FindPath(Vector3 _destination) {
	
		Debug.Log("CHARACTER FIND PATH TO: " + _destination);
		
		//START THE FIND
		yield return null;
		Vector3 startpos = transform.position;
		if(walking || walkingToNode) {
			startpos = new Vector3(myCurrentWalkman.wmX2wo(currentPath[currentNode-1].X), myCurrentWalkman.wmY2wo(currentPath[currentNode-1].Y), transform.position.z);
		}
		requestedPath = WalkFromHereToThereWorldSpace(startpos, _destination);
		// A usable path clears walking, and the running ease still finishes before the swap.
		if(requestedPath != null && requestedPath.Count > 2){
			newPathRequested = true;
			if(walking) {
				walking = false;
			}
		}
	}
	
	private IEnumerator internalFindPathWorldSpace(Vector3 _destination) {
	
		Debug.Log("FIND PATH TO: " + _destination);
		
		//START THE FIND
		yield return null;
		Vector3 startpos = transform.position;
		if(walking || walkingToNode) {
			startpos = new Vector3(myCurrentWalkman.wmX2wo(currentPath[currentNode-1].X), myCurrentWalkman.wmY2wo(currentPath[currentNode-1].Y), transform.position.z);
		}
		requestedPath = WalkFromHereToThereWorldSpace(startpos, _destination);
		if(requestedPath != null && requestedPath.Count > 2){
			newPathRequested = true;
			if(walking) {
				walking = false;
			}
		}
		else {
			pathFindingFinito = true;
			Debug.Log("PF non valido.");
		}
	}
	#endregion
}
