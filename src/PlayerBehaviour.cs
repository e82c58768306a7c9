/*
 * Moves the player across a walkmap grid by pathfinding, eases it between nodes, and drives its
 * movie-clip animations. A FindPath call is limited to one every 0.5 s unless forced. It starts a
 * coroutine that fills requestedPath through PathFinderFast and raises newPathRequested.
 * DoTheWalkingStuff then copies that list into currentPath and walks it from the highest index
 * down to 0. Update interpolates each segment, sets depth-based z and scale, and publishes the
 * pending walk-finished name at the last node. A trigger collision stops the walk and queues a
 * short backtrack path. SetCurrentWalkman must supply a WalkMan before InitializePlayer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerBehaviour : MonoBehaviour
{
	public bool UserCanMove = false;
	public bool initialized = false;
	
	string channelForWalkmap = "R";
	/// <summary>
	/// lerpVal grows by deltaTime * playerSpeed per frame, so at 13 each node-to-node segment takes
	/// about 1/13 s (about 0.077 s) whatever its length.
	/// </summary>
	public float playerSpeed = 13.0f;
	
	PathFinderFast myPathFinder;
	
	byte[,] myWalkmapArray;
	int h, w;
	
	/// <summary>
	/// Walked from the highest index down; currentNode is the index of the node being left.
	/// </summary>
	List<PathFinderNode> currentPath;
	/// <summary>
	/// The next path waits here and is swapped into currentPath only when no segment is in
	/// progress.
	/// </summary>
	List<PathFinderNode> requestedPath;
	
	int currentNode;
	bool walking = false;
	bool walkingToNode = false;
	bool waitForFinishWalking = false;
	bool newPathRequested = false;
	WalkMan myCurrentWalkman;
	
    public MovieClipBehaviour myMCB;
    public string currentAnim;
    public string currentAnimForFinished;
    int xSign; //Orientamento dell'animazione sull'asse y
	
	public bool gotBarra = false;
	public bool iCollide = false;
	public bool gettingOut = false;
	
	public bool Clicked = false;
	public bool pathFindingFinito = false;
	/// <summary>
	/// Reset to 0 by the search coroutine, so enoughTimePassed rejects requests made within 0.5 s
	/// of the last accepted one.
	/// </summary>
	private float findPathElapsed = 0;
	
	private string setOnWalkFinished;
	private string setOnAnimFinished;
	public string onWalkFinished;
	public string onAnimFinished;
	
	public Easing myEasing;
	
	public Transform bringPlaceholder;
	public GameObject currentObject = null;
	
	public bool walkingActivated = true;
	public bool detectCollisions;
	
	public bool forceFastTime = false;
	
	public bool debug = true;
	
	public bool walkPolpettone = false;
	
	public string currentWalkAnim;
	public string currentIdleAnim;

    // Use this for initialization
    void Start()
    {
        Debug.Log("PLAYER BEHAVIOUR START");
    }
	
	public void InitializePlayer(bool _detectCollisions)
	{
		detectCollisions = _detectCollisions;

        // FindChild returns null if there is no "Graphics" child, and GetComponent on that null
        // reference throws NullReferenceException.
        myMCB = transform.FindChild("Graphics").GetComponent<MovieClipBehaviour>();

        UserCanMove = true;
		
		if(currentPath == null)
		{
			currentPath = new List<PathFinderNode>();
		}
		
		if(requestedPath == null)
		{
			requestedPath = new List<PathFinderNode>();
		}
		
		// The "Polpettone" walk and idle stay in place if the player was already set to carry
		// something.
		if(!walkPolpettone)
		{
			SetWalkNormal();	
		}
		
        // Direction 0 leaves xSign untouched; the next line then sets it to 1.
        PlayAnim(currentIdleAnim, 0, false);
		
        xSign = 1;
		
		// Reads myCurrentWalkman, so SetCurrentWalkman must have run first.
		InitializePathfinder();
		
		initialized = true;
		Debug.Log ("Player pathfinder initialized");
	}
	
	public void PickUpObject(GameObject _object)
	{
		if(LevelMan.S.backToMenu)
		{
			return;	
		}
		
		if(currentObject != null)
		{
			return;
		}
		
		ReleaseAllObjects();
		
		currentObject = _object;
		// The object is snapped to the placeholder and then parented to it, so it follows the
		// player afterwards.
		currentObject.transform.position = bringPlaceholder.position;
		currentObject.transform.parent = bringPlaceholder;
		
		// cambio aspetto del diddio
        SetWalkWithObjectInHand();
		
        PlayAnim("IDLE-Polpettone", false);
	}
	
	public void ReleaseAllObjects()
	{
		// Goes backwards because reparenting removes the child from bringPlaceholder and shifts
		// the later indices.
		for(int i = bringPlaceholder.childCount - 1; i >= 0; --i)
		{
			bringPlaceholder.GetChild(i).parent = null;
		}
	}
		
	public void SetCurrentWalkman(WalkMan _wm)
	{
		myCurrentWalkman = _wm;
		InitializePathfinder();
	}
	
	public void SetWalkWithObjectInHand()
	{
        walkPolpettone = true;
        currentWalkAnim = "WALK-Polpettone";
        currentIdleAnim = "IDLE-Polpettone";		
	}
	
	public void SetWalkNormal()
	{
		walkPolpettone = false;
		currentWalkAnim = "WALK";
		currentIdleAnim = "IDLE";
	}
	
	public void SetWalkWithBarra()
	{
		currentWalkAnim = "WALK-Barra";
        currentIdleAnim = "IDLE-Barra";
		gotBarra = true;
	}
	
	void InitializePathfinder()
	{
		// A fresh pathfinder over the current WalkMan's grid, rebuilt whenever the WalkMan
		// changes.
		myPathFinder = new PathFinderFast(myCurrentWalkman.myWalkmapArray);                    // Create a new Pathfinder.
		myPathFinder.Formula                = HeuristicFormula.Manhattan;    // Use Manhattan Distance.
		myPathFinder.Diagonals              = true;
		myPathFinder.HeavyDiagonals         = false;                        // Disable heavy diagonal paths. 
		myPathFinder.HeuristicEstimate      = 0;
		myPathFinder.PunishChangeDirection  = true;                          // Enable Punish for Direction change.
		myPathFinder.TieBreaker             = false;
		myPathFinder.SearchLimit            = 50000;
		myPathFinder.ReopenCloseNodes       = false;
		 
	}
	
	List<PathFinderNode> WalkFromHereToThereWorldSpace(Vector3 _start, Vector3 _end)
	{
		// Converts world coordinates to walkmap cells, flipping y against the map height. For
		// example, with height 100, wo2wmY 30 gives row 69, and wo2wmX 30 gives column 29.
		int startX = (myCurrentWalkman.wo2wmX(_start.x) - 1);
		int startY = (myCurrentWalkman.walkmap.height - myCurrentWalkman.wo2wmY(_start.y)) - 1;
		
		int endX = (myCurrentWalkman.wo2wmX(_end.x) - 1 );
		int endY = (myCurrentWalkman.walkmap.height - myCurrentWalkman.wo2wmY(_end.y)) - 1;
		
		WalkMan wman = myCurrentWalkman;
		
		// Cerco il tap nella walkmap
		if(wman.GetWalkPermissionAtWMPos(endX, endY))
		{ return myPathFinder.FindPath(startX, startY, endX, endY); }
		if(wman.GetWalkPermissionAtWMPos(endX - 1, endY))
		{ return myPathFinder.FindPath(startX, startY, endX - 1, endY); }
		if(wman.GetWalkPermissionAtWMPos(endX + 1, endY))
		{ return myPathFinder.FindPath(startX, startY, endX + 1, endY); }
		if(wman.GetWalkPermissionAtWMPos(endX, endY - 1))
		{ return myPathFinder.FindPath(startX, startY, endX, endY - 1); }
		if(wman.GetWalkPermissionAtWMPos(endX, endY + 1))
		{ return myPathFinder.FindPath(startX, startY, endX, endY + 1); }
		if(wman.GetWalkPermissionAtWMPos(endX - 1, endY - 1))
		{ return myPathFinder.FindPath(startX, startY, endX - 1, endY - 1); }
		if(wman.GetWalkPermissionAtWMPos(endX + 1, endY - 1))
		{ return myPathFinder.FindPath(startX, startY, endX + 1, endY - 1); }
		if(wman.GetWalkPermissionAtWMPos(endX - 1, endY + 1))
		{ return myPathFinder.FindPath(startX, startY, endX - 1, endY + 1); }
		return myPathFinder.FindPath(startX, startY, endX + 1, endY + 1); 
	}
	
	/// <summary>
	/// Hold the segment being eased: world start and end points, plus their path indices, which are
	/// used to choose facing.
	/// </summary>
	Vector3 start;
	Vector3 end;
	Vector3 val;
	int _from;
	int _to;
	
	public bool startedEasing = false;
	float vvv;
	float lerpVal;
	
	/// <summary>
	/// Whether the current request came from a tap, which decides if tap feedback is shown.
	/// </summary>
	private bool byuser = false;
	
	// Update is called once per frame
	void Update ()
	{
		
		// Counted even before initialization, so the first request after start is not throttled.
		findPathElapsed += Time.deltaTime;
		
		if(!initialized)
		{
			return;	
		}
		
        if (myMCB != null && myMCB.movieClip != null && !myMCB.movieClip.isPlaying)
		{
			currentAnim = "";
			onAnimFinished = setOnAnimFinished;
		}
		
		if(startedEasing)
		{
			// val uses lerpVal before it advances. With playerSpeed 13 at 30 fps, the frames place
			// the player at 0, 0.43 and 0.87 of the segment. The next segment then starts exactly
			// on the end node.
			val = Vector3.Lerp(start, end, lerpVal);
			lerpVal += (Time.deltaTime * playerSpeed);
			
			if(walking)
			{
				// Sono partito da un punto vecchio che successivamente dopo una collisione quidni lo stop dell'
				// animazione non è più il punto reale di collisione e non ho un indice valido per i punti della lista,
				// quindi non posso controllare se il punto verso cui mi muovo è successivo o meno
				if(currentPath.Count > _from && currentPath.Count > _to)
				{
					// xSign becomes 1 when moving toward smaller X and -1 toward larger X; equal X
					// keeps the current facing.
					if(currentPath[_from].X > currentPath[_to].X) { xSign = 1; }
					else if (currentPath[_from].X < currentPath[_to].X) { xSign = -1; }
				}
				
                // Repeating the same name does nothing in PlayAnim, so the walk animation starts
                // only once although this runs every frame.
                PlayAnim(currentWalkAnim, 0, false);
				transform.position = val;
				walkingToNode = true;
			}
			
			if(lerpVal >= 1.0f)
			{
				startedEasing = false;
				lerpVal = 0.0f;
				walkingToNode = false;
				// At 1, the segment just finished ended on index 0, the goal, so the walk
				// completes.
				if(currentNode > 1)
				{
					currentNode--;
				}
				else
				{
                    pathFindingFinito = true;
					walking = false;
					gettingOut = false;
					iCollide = false;
					PlayAnim(currentIdleAnim, 0, false);
					
					// Stays published until ResetWalkFinishedStatus clears it.
					onWalkFinished = setOnWalkFinished;
					
					if(debug)
					{
						Debug.Log("PF finito da update. Settata OnWalkFinished: " + onWalkFinished);	
					}
				}				
			}
		}
		
		float depth = myCurrentWalkman.GetDepthFromWorldPos(new Vector2(transform.position.x, transform.position.y));
		// Depth 0 gives z = -10 and depth 1 gives z = -20. Scale is (xSign, 1, 1) * (1 + depth / 2
		// * globalScaleMUL), so depth 0.5 with a multiplier of 1 gives 1.25, mirrored by xSign.
		transform.position = new Vector3(transform.position.x, transform.position.y, (1.0f -depth)*10 - 20.0f);
		transform.localScale = new Vector3(xSign, 1, 1) + (new Vector3(xSign, 1, 1)* (depth/2.0f)* LevelMan.S.globalScaleMUL);
		
		// DeactivateWalking clears this, so queued paths and collisions are not processed.
		if(walkingActivated)
		{
			DoTheWalkingStuff();	
		}
	}
	
	public void FindPathWorldSpace(Vector3 _destination,
		                           string _setOnWalkFinished,
		                           bool _forceFastTime,
		                           bool _byuser)
	{		
		byuser = _byuser;
		
		if(!_forceFastTime)
		{
			// A rejected request still leaves pathFindingFinito true, through enoughTimePassed.
			if(!enoughTimePassed()) { return; }
		}
		
		forceFastTime = _forceFastTime;
		
		// The overloads without a name clear the pending walk-finished name instead.
		setOnWalkFinished = _setOnWalkFinished;
		pathFindingFinito = false;
		
		StartCoroutine(internalFindPathWorldSpace(_destination));
	}
	
	public void FindPathWorldSpace(Vector3 _destination, bool _forceFastTime, bool _byuser)
	{		
		Debug.Log("WALK TO: " + _destination);
		byuser = _byuser;
		
		if(!_forceFastTime)
		{
			if(!enoughTimePassed()) { return; }
		}
		
		forceFastTime = _forceFastTime;
		
		setOnWalkFinished = "";
		pathFindingFinito = false;
		
		StartCoroutine(internalFindPathWorldSpace(_destination));
	}
	
	public void FindPathScreenSpace(Vector3 _destination,
		                            bool _forceFastTime,
		                            bool _byuser)
	{
		byuser = _byuser;
		
		if(!_forceFastTime)
		{
			if(!enoughTimePassed()) { return; }
		}
		
		forceFastTime = _forceFastTime;
		
		setOnWalkFinished = "";
		pathFindingFinito = false;
		
		// The screen point is turned into a world point by CameraMan.S before the search.
		StartCoroutine(internalFindPathWorldSpace(CameraMan.S.ScreenToWorldPoint(_destination)));
	}
	
	public void FindPathScreenSpace(Vector3 _destination,
		                            string _setOnWalkFinished,
		                            bool _forceFastTime,
		                            bool _byuser)
	{
		byuser = _byuser;
		
		if(!_forceFastTime)
		{
			if(!enoughTimePassed()) { return; }
		}
		
		forceFastTime = _forceFastTime;
		
		setOnWalkFinished = _setOnWalkFinished;
		pathFindingFinito = false;
		
		StartCoroutine(internalFindPathWorldSpace(CameraMan.S.ScreenToWorldPoint(_destination)));
	}
	
	public void ResetWalkFinishedStatus()
	{
		onWalkFinished = "";
		setOnWalkFinished = "";
	}
	

	
	public void ResetAnimFinishedStatus()
	{
		onAnimFinished = "";
		setOnAnimFinished = "";
	}
	
	/// <summary>
	/// Say a request comes 0.3 s after the last accepted one: it is rejected, and pathFindingFinito
	/// is set so waiting callers see completion although no walk started.
	/// </summary>
	private bool enoughTimePassed()
	{
		if(findPathElapsed < 0.5f)
		{
			pathFindingFinito = true;
			if(debug)
			{
				Debug.Log("Troppo veloce");
			}
			return false;
		}
		return true;
	}
	
	void DoTheWalkingStuff()
	{
		// Handled once per collision: gettingOut blocks a repeat, and it is cleared only when
		// Update finishes the last node.
		if(iCollide && !gettingOut)
		{
			if(debug)
			{
				Debug.Log("FIST COLLIDE");
			}
			MyStopAnimation();
			// Published at the collision point, so listeners react even though the destination was
			// not reached.
			onWalkFinished = setOnWalkFinished;
			if(debug)
			{
				Debug.Log("Settato ONWALK a " + setOnWalkFinished);
			}
			if(currentPath.Count > 0)
			{
				// Backtrack from the node being left to up to two already-visited nodes, clamped
				// at the list end. Stored in reverse, so walking from the last index retraces
				// current, then +1, then +2.
				PathFinderNode maTu = currentPath[currentNode];
				PathFinderNode primaDelMaTu = currentPath[Mathf.Clamp(currentNode + 1, 0, currentPath.Count - 1)];
				PathFinderNode primaDelPrima = currentPath[Mathf.Clamp(currentNode + 2, 0, currentPath.Count - 1)];
			
				newPathRequested = true;
				walking = false;
				gettingOut = true;
				
				if (requestedPath != null)
				{	
					requestedPath.Clear();
					requestedPath.Add(primaDelPrima);
					requestedPath.Add(primaDelMaTu);	
					requestedPath.Add(maTu);
				}
			}
		}
			
		// Waits until the current segment ends, so a new path never cuts an ease short.
		if(newPathRequested && !walking && !walkingToNode && requestedPath != null)
		{
			if(debug)
			{
				Debug.Log("NEW PATH setOnWalkFinished: " + setOnWalkFinished + " OnWalkFinished: " + onWalkFinished);
			}
			currentPath.Clear();
			foreach(PathFinderNode pp in requestedPath )
			{
				currentPath.Add(pp);
			}
			
			// Every accepted path has at least three nodes, so the first segment always has a
			// valid currentNode - 1.
			currentNode = currentPath.Count - 1;
			newPathRequested = false;
			walking = true;
		}
		
		// Each segment runs from currentNode to currentNode - 1, and Update decrements currentNode
		// when it finishes.
		if(walking && !walkingToNode)
		{
			start = new Vector3(myCurrentWalkman.wmX2wo(currentPath[currentNode].X),
		                        myCurrentWalkman.wmY2wo(currentPath[currentNode].Y),
								0);
			end = new Vector3(myCurrentWalkman.wmX2wo(currentPath[currentNode-1].X),
		                      myCurrentWalkman.wmY2wo(currentPath[currentNode-1].Y),
		                      0.0f);
			_from = currentNode;
			_to = currentNode - 1;
			
			walkingToNode = true;
			vvv = 0.0f;
			startedEasing = true;
			lerpVal = 0.0f;
		}
	}
	
	public void ForceCollide()
	{
		iCollide = true;
	}
	
	public void DeactivateWalking()
	{
		walking = false;
		walkingToNode = false;
		walkingActivated = false;
	}
	
	public void AactivateWalking()
	{
		walkingActivated = true;
	}
	

		
	public void PlayAnim(string _anim, int _direction, bool _andStop)
	{
		if(currentAnim != _anim)
		{
			// Direction 0 keeps the current facing.
			if(_direction != 0)
			{
				xSign = _direction;
			}
			currentAnim = _anim;
			if(_andStop)
			{
                myMCB.movieClip.gotoAndStop(_anim);
			}
			else
			{
                myMCB.movieClip.gotoAndPlay(_anim);
			}			
		}
	}
	
	public void PlayAnim(string _anim, bool _andStop)
	{
        Debug.Log("PlayerBehaviour.PlayAnim2: " + _anim);
        // Checks the name only, not isPlaying, unlike the direction overload used while walking.
        if (currentAnim == _anim) { return; }
        currentAnim = _anim;
        if (_andStop)
        {
            myMCB.movieClip.gotoAndStop(_anim);
        }
        else
        {
            myMCB.movieClip.gotoAndPlay(_anim);
        }	
	}
	

	
	public void PlayAnimIdle()
	{
		
		if(currentAnim == currentIdleAnim) { return; }
		
		currentAnim = currentIdleAnim;
		myMCB.movieClip.gotoAndPlay(currentIdleAnim);
		
	}
	
	/// <summary>
	/// Like the ObjectBehaviour version, the callback is re-armed before the same-name guard, but
	/// direction 0 keeps xSign here.
	/// </summary>
	public void PlayAnim(string _anim, int _direction, string _setOnAnimFinished)
	{
		onAnimFinished = "";
        setOnAnimFinished = _setOnAnimFinished;
		
		if(currentAnim == _anim){return;}
		
		if(_direction != 0)
		{
			xSign = _direction;
		}
		
		
		currentAnim = _anim;
		currentAnimForFinished = _anim;
        
        myMCB.movieClip.gotoAndPlay(_anim);
	}
	
	public void MyStopAnimation()
	{
		Debug.Log("STOP ANIM");
        myMCB.movieClip.stop();
	}
	
	IEnumerator internalFindPathWorldSpace(Vector3 _destination)
	{
		// Reset again after the yield, so the 0.5 s window also counts from the frame in which the
		// search runs.
		findPathElapsed = 0;
		
		if(debug)
		{
			Debug.Log("FIND PATH TO: " + _destination);
		}
		
		yield return null;
		 
		findPathElapsed = 0;
		
		Vector3 startpos = transform.position;
		// Mid-walk, the search starts from the node being walked toward, so the new path joins
		// where the current segment ends.
		if(walking || walkingToNode)
		{
			startpos = new Vector3(myCurrentWalkman.wmX2wo(currentPath[currentNode-1].X),
				                   myCurrentWalkman.wmY2wo(currentPath[currentNode-1].Y),
								   transform.position.z);
		}
		
		requestedPath = WalkFromHereToThereWorldSpace(startpos, _destination);
		
		// A path of two or fewer nodes counts as a failure, just like null.
		if(requestedPath != null && requestedPath.Count > 2)
		{
			newPathRequested = true;
			if(walking) { walking = false; }
			
			if(byuser){ InputTapFeedback.Self.TapOK(new Vector2(Input.mousePosition.x, Input.mousePosition.y)); }
		}
		else
		{
			pathFindingFinito = true;
			
			// On failure, the walk-finished name is published only for forced requests.
			if(forceFastTime)	
			{
				onWalkFinished = setOnWalkFinished;
			}
			if(byuser){ InputTapFeedback.Self.TapWrong(new Vector2(Input.mousePosition.x, Input.mousePosition.y)); }
			if(debug)
			{
				Debug.Log("PF non valido.");	
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Ignored unless InitializePlayer enabled collisions, and ignored while backing out from
		// an earlier collision.
		if(!detectCollisions)
		{
			return;
		}
		if(gettingOut)
		{
			return;
		}
		
		iCollide = true;
	}
}
