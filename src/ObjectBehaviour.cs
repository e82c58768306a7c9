/*
 * Keeps per-object animation and clickable state for a scene object. Initialize builds a map from
 * child names under "Clickables" to their BoxColliders, and the Activate and Deactivate methods
 * toggle those colliders by name or all at once. The PlayAnim and PlayAnimAndStop overloads drive
 * myMCB.movieClip and record currentAnim, so a request for the animation already playing is
 * skipped. Update watches for the clip to stop, then clears currentAnim and copies
 * setOnAnimFinished into onAnimFinished. Initialize must run before any clickable method, because
 * myClickables is only created there.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectBehaviour : MonoBehaviour
{
	public bool initialized = false;
	
	public Dictionary<string, BoxCollider> myClickables;
	public string myStatus = "";
	
	public bool walking = false;
	public bool walkingToNode = false;
	public bool waitForFinishWalking = false;
	public bool newPathRequested = false;
	
	public WalkMan myCurrentWalkman;
	
    public MovieClipBehaviour myMCB;
    public string currentAnim;
    public string currentAnimForFinished;
    public int xSign; //Orientamento dell'animazione sull'asse y
    public bool withBarra = false;
	public float zOffset = 0.0f;

    public bool invertedDirection =false;
    public string setOnWalkFinished;
    /// <summary>
    /// Holds the callback name set by PlayAnim(string, int, string); Update copies it into
    /// onAnimFinished when the clip stops, and ResetAnimFinishedStatus clears both.
    /// </summary>
    public string setOnAnimFinished;
    public string onWalkFinished;
    public string onAnimFinished;
	
	public bool Clicked = false;
	public bool pathFindingFinito = false;
	public bool forceDirection = false;
	public int forcedDirection = 0;
	
	public string myName;
	
	public bool iCollide = false;
	public bool gettingOut = false;
	
	public bool finito = false;
	
	// Use this for initialization
	void Start () {
	}
	
	public void ActivateClickable(string _clickableName)
	{
		BoxCollider coll = null;
		// TryGetValue leaves coll null for an unknown name, so an unknown name changes nothing.
		myClickables.TryGetValue(_clickableName, out coll);
		if(coll != null) { coll.enabled = true; }
	}
	
	public void DeactivateClickable(string _clickableName)
	{
		BoxCollider coll = null;
		myClickables.TryGetValue(_clickableName, out coll);
		if(coll != null) { coll.enabled = false; }
	}
	
	public void DeactivateAllMyClickables()
	{
		foreach(KeyValuePair<string,BoxCollider> item in myClickables)
		{
			item.Value.enabled = false;
		}
	}
	
	public void ActivateAllMyClickables()
	{
		foreach(KeyValuePair<string,BoxCollider> item in myClickables)
		{
			item.Value.enabled = true;
		}
	}
	
	public void DeactivateAndHide()
	{
		if(transform != null)
		{
			// Hides by moving the object to x = -100; the GameObject and its colliders stay
			// active.
			transform.position = new Vector3(-100f, 0f, 0f);	
		}
		
		// Reset to start
		myMCB.movieClip.stop();
	}
	
	public void ActivateAndShow(Vector3 _position)
	{
		transform.position = _position;
	}
	
	public void ResetAnimFinishedStatus()
	{
		onAnimFinished = "";
		setOnAnimFinished = "";
	}
	
	public virtual void Initialize(string _myName)
	{
		myName = _myName;
		// Find clickables
		Transform clickablesContainer = transform.FindChild("Clickables");
		
		// A new dictionary on each call, so calling Initialize again drops the earlier entries.
		myClickables = new Dictionary<string, BoxCollider>();
		
		if(clickablesContainer != null)
		{
			int goCount = clickablesContainer.childCount;
			for(int i = 0; i < goCount; ++i)
			{
				// Add throws ArgumentException if two children share a name, and a child without a
				// BoxCollider maps to null, which the single-name methods skip.
				myClickables.Add(clickablesContainer.GetChild(i).name, clickablesContainer.GetChild(i).GetComponent<BoxCollider>());
			}	
		}
	}
	
	void Update()
	{
        // Runs on every frame while the clip is stopped, so onAnimFinished keeps being set from
        // setOnAnimFinished until ResetAnimFinishedStatus clears both.
        if (myMCB != null && myMCB.movieClip != null && !myMCB.movieClip.isPlaying)
        {
            currentAnim = "";
            onAnimFinished = setOnAnimFinished;
        }
	}
	
	public void PlayAnim(string _anim, int _direction, string _setOnAnimFinished)
	{
        // The callback is re-armed before the same-name check, so even a repeated request replaces
        // the pending name.
        onAnimFinished = "";
        setOnAnimFinished = _setOnAnimFinished;
		
        // Compares names only, without isPlaying; because Update clears currentAnim once the clip
        // stops, a finished animation can still be restarted.
        if (currentAnim == _anim){return;}
			
		forceDirection = true;
		forcedDirection = _direction;
		
        xSign = _direction;
		
        currentAnim = _anim;
		
        currentAnimForFinished = _anim;
        
		myMCB.movieClip.gotoAndPlay(_anim);
		
	}
	
	public void PlayAnim(string _anim, bool _invertdirection)
	{
		if(myMCB.movieClip.isPlaying && currentAnim == _anim){return;}
		
		invertedDirection = _invertdirection;
		
		forceDirection = false;
		
		// The flip is relative to the current xSign, so two inverted calls in a row restore the
		// original facing.
		if (invertedDirection == true){xSign = -xSign;}
		
		myMCB.movieClip.gotoAndPlay(_anim);
        currentAnim = _anim;
	}
	
	public void PlayAnim(string _anim, int _direction)
	{
		if(myMCB.movieClip.isPlaying && currentAnim == _anim){return;}
		
		forcedDirection = _direction;
		forceDirection = true;
		
		xSign = _direction;
		
		myMCB.movieClip.gotoAndPlay(_anim);
        currentAnim = _anim;
	}

    /// <summary>
    /// Jumps by frame number only; currentAnim is left unchanged.
    /// </summary>
    public void GotoAndPlay(int _frame)
    {
        myMCB.movieClip.gotoAndPlay(_frame);
    }
	
	public void SetPickedupState()
	{
		myMCB.movieClip.gotoAndStop("SenzaOmbra");
	}
	
	public void SetNormalState()
	{
		myMCB.movieClip.gotoAndStop("ConOmbra");
	}
	
	public void PlayAnim(string _anim)
	{
		if(myMCB.movieClip.isPlaying && currentAnim == _anim){return;}
		
		forceDirection = false;
		
		invertedDirection = false;
		myMCB.movieClip.gotoAndPlay(_anim);
        currentAnim = _anim;
	}

    public void PlayAnimAndStop(string _anim)
    {
        if (myMCB.movieClip.isPlaying && currentAnim == _anim) { return; }

        invertedDirection = false;

        forceDirection = false;

        // The clip does not play after gotoAndStop, so Update clears currentAnim on the next frame
        // and the same-name guard will not block a repeat call.
        myMCB.movieClip.gotoAndStop(_anim);
        currentAnim = _anim;
    }

    public void PlayAnimAndStop(string _anim, bool _invertdirection)
    {
        if (myMCB.movieClip.isPlaying && currentAnim == _anim) { return; }

        invertedDirection = _invertdirection;

        forceDirection = false;

        if (invertedDirection == true) { xSign = -xSign; }
		
		myMCB.movieClip.gotoAndStop(_anim);
        currentAnim = _anim;
    }

    public void MyStopAnimation()//NPC
    {
        myMCB.movieClip.stop();
    }
}
