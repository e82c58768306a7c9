/*
 * Each frame, Update turns touch or mouse input into GestureSample entries appended to the static
 * tQueue, which consumers poll with gestureAvailable and getGesture or read with getGestures and
 * removeGestureSample. updateGestures must run first because checkPinch and checkTapsGesture read
 * the finger counts and checkTaps flag it sets. A two-finger pinch sets pinching, which blocks
 * tap, drag and flick detection until every finger has lifted. With clearOnLateUpdate set,
 * LateUpdate empties the queue, so samples not read during the frame are dropped.
 */
using UnityEngine;
using System.Collections.Generic;


public struct GestureSample
{
	public	Vector2 Delta;
	public	Vector2 	Delta2;
	public GestureType GestureType;
	public Vector2 Position;
	public Vector3 Position3D;
	public Vector2 Position2;

	public GestureSample(GestureType gestureType, System.TimeSpan timestamp, Vector2 position,  Vector2 position2,
			       Vector2 delta ,Vector2 delta2)
	{
		// Timestamp() returns TimeSpan.MaxValue for every sample; the timestamp argument is not
		// stored in any field.
		Delta = delta;
		Delta2 = delta2;
		this.GestureType = gestureType;
		this.Position = position;
		this.Position2 = position2;
		// Position3D copies Position2's x and y and sets z to 0.
		this.Position3D = new Vector3 (Position2.x, Position2.y, 0.0f);
	}

	public System.TimeSpan Timestamp()
	{
		return System.TimeSpan.MaxValue;
	}
}

public class GesturesTracker : MonoBehaviour
{

	protected static GesturesTracker	_self;
	
	/// <summary>
	/// Finds the first GesturesTracker in the scene on first access and caches it; while none
	/// exists it returns null and searches again on the next access.
	/// </summary>
	public static GesturesTracker Self {
		get {
			if (_self == null) {
				_self = FindObjectOfType(typeof(GesturesTracker)) as GesturesTracker;
			}
			return _self;
		}
	}
	
	public bool				clearOnLateUpdate		= false;
	public float			zoomScreenToWorldRatio	= 0.5f;
	public float			orbitScreenToWorldRatio	= 0.5f;
	public float			twistScreenToWorldRatio	= 0.5f;
	public	float			deltaMUL				= 1f;
	
	float				firstDistance			= 0;
	bool				pinching				= false;
	float				distWeight				= 0;
	float				zoomDistance			= 0;
	float				pinchDelta				= 0;
	Vector3 			oldMousePosition		= Vector3.zero;
	
	/// <summary>
	/// The queue is static and shared by all instances, and it stays null until init runs.
	/// </summary>
	public static			List<GestureSample>	tQueue;

	public	float oldDist;

	protected float tapCounter;
	protected float doubleTapCounter;
	protected float holdCounter;
	protected bool tapRecording;
	protected bool doubleTapRecording;
	protected bool dragRecording;
	protected bool holdRecording;
	private int fingersOnScreen = 0;
	private int fingersReleased = 0;
	public float tapTimeGap = 0.3f;
	public float doubleTapTimeGap = 1f;
	public float holdTimeGap = 1f;
	bool	checkTaps;
	bool	mouseDown;
	bool	mouseMoved;
	Vector2	tapStartPosition;
	Vector2	oldPosition;

	public static void init() {
		if (tQueue == null) {
			tQueue =	new List<GestureSample>();
		}
	}

	public static bool gestureAvailable() {

		init();

		return tQueue.Count > 0;
	}

	/// <summary>
	/// Unlike getGesture, this does not call init, so it needs a prior init call, for example from
	/// updateGestures.
	/// </summary>
	public static GestureSample[] getGestures() {

		return tQueue.ToArray();
	}

	/// <summary>
	/// Removes the first queued sample whose fields all compare equal to smp.
	/// </summary>
	public static void removeGestureSample(GestureSample smp) {

		tQueue.Remove(smp);
	}

	/// <summary>
	/// Removes and returns the oldest sample; on an empty queue tQueue[0] throws, so check
	/// gestureAvailable first.
	/// </summary>
	public static GestureSample getGesture() {
		init();

		GestureSample sample = tQueue[0];
		tQueue.RemoveAt(0);

		return sample;
	}

	public static void flushGestures() {
		init();

		tQueue.Clear();
	}

	public void updateGestures() {

		init();
		
		mouseDown		= Input.GetMouseButtonDown(0);
		// Compares with the previous frame's mouse position, so mouseMoved covers only one frame
		// of motion.
		mouseMoved		= (Input.mousePosition != oldMousePosition);
		oldMousePosition= Input.mousePosition;

		fingersOnScreen	= 0;
		fingersReleased	= 0;
		checkTaps		= false;

		foreach (Touch t in Input.touches) {
			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) {
				fingersOnScreen++;
			}
			if(t.phase == TouchPhase.Ended || t.phase ==  TouchPhase.Canceled){
				fingersReleased++;
			}
		}
		// && binds tighter than ||, so mouseDown or a mouse release alone sets checkTaps whatever
		// the touch count. Otherwise it needs one finger down, or no fingers with one just
		// released. Two fingers down with no mouse activity gives false.
		checkTaps		= (fingersOnScreen == 1 || (fingersOnScreen == 0 && fingersReleased == 1) || (fingersOnScreen == 0 && Input.GetMouseButton(0) || mouseDown || Input.GetMouseButtonUp(0)));
		
	}
	
	public void checkTapsGesture() {

		// While pinching, no tap, hold, drag or flick samples are produced.
		if (pinching) { 
			return;
		}
		
		bool	hasTouches		= false;

		Touch	touch;
		Vector2	currentPosition;
		
		Vector3	delta3d;
		Vector2	delta2;
		float	screenH			= Screen.height;

		// The double-tap counter runs down every frame, but the tap and hold counters only run
		// down on frames where checkTaps is true.
		if (doubleTapRecording) {
			doubleTapCounter -= Time.deltaTime;
		}
		
		if (checkTaps) {
			
			if (tapRecording) {
				tapCounter -= Time.deltaTime;
			}
			if (holdRecording) {
				holdCounter -= Time.deltaTime;
			}
			if (tapCounter <= 0) {

				tapRecording		= false;

			}
			if (doubleTapCounter <= 0) {

				doubleTapRecording	= false;

			}

			
			
			// With no touches this default Touch stays in use, and its phase is Began. The later
			// Moved, Ended and Canceled checks do not match that phase, so mouse state alone
			// decides those branches.
			touch = new Touch();
			
			if (Input.touches.Length > 0) {
				
				hasTouches		= true;
				
				touch = Input.touches[0];
				
				currentPosition	= touch.position;
				// oldPosition is only updated inside this block, so the delta spans back to the
				// last frame where checkTaps was true.
				delta3d			= currentPosition - oldPosition;
				
				delta2	= new Vector2(delta3d.x,delta3d.y);
				
			} else {
				
				currentPosition	= new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				delta3d			= currentPosition - oldPosition;
				
				delta2	= new Vector2(delta3d.x,delta3d.y);
				
			}
			oldPosition = currentPosition;

			// A new press opens the tap window and arms the hold timer. Delta is zeroed so the
			// Begin sample carries no jump. tapStartPosition is kept if a tap is already being
			// recorded.
			if (mouseDown || (hasTouches && touch.phase == TouchPhase.Began)) {
				if (!tapRecording) {
					tapStartPosition = currentPosition;
				}
				tapRecording		= true;
				tapCounter			= tapTimeGap;
				oldPosition		= currentPosition;
				delta3d			= Vector2.zero;
				delta2			= Vector2.zero;
				holdRecording = true;
				holdCounter = holdTimeGap;

				tQueue.Add(new GestureSample(GestureType.Begin, System.TimeSpan.FromMilliseconds(Time.time * 1000.0f), new Vector2(currentPosition.x, currentPosition.y),
				                               new Vector2(currentPosition.x,currentPosition.y),new Vector2(delta2.x,delta3d.y),new Vector2(delta2.x,delta3d.y)));
			}


			

			// Hold is emitted once, when holdTimeGap elapses without a drag, tap or flick clearing
			// holdRecording.
			if (holdRecording && holdCounter <= 0) {
				tQueue.Add(new GestureSample(GestureType.Hold, System.TimeSpan.FromMilliseconds(Time.time * 1000.0f), new Vector2(currentPosition.x, currentPosition.y),
				                               new Vector2(currentPosition.x,currentPosition.y),new Vector2(delta2.x,delta2.y),new Vector2(delta2.x,delta3d.y)));
				holdRecording = false;

			}
			
			if (touch.phase == TouchPhase.Moved || mouseMoved) {
				
				// Any nonzero movement emits FreeDrag and cancels Hold. The y component is negated
				// and both deltas are scaled by deltaMUL.
				if ((delta3d).magnitude > 0) {

					if (!dragRecording) {
					
						dragRecording	= true;
					}
					holdRecording = false;
					tQueue.Add(new GestureSample(GestureType.FreeDrag, System.TimeSpan.FromMilliseconds(Time.time * 1000.0f), new Vector2(currentPosition.x, currentPosition.y),
					                               new Vector2(currentPosition.x,currentPosition.y),new Vector2(delta2.x,-delta2.y) * deltaMUL,new Vector2(delta2.x,-delta3d.y) * deltaMUL));
				}
			}
			// On release, DragComplete is emitted first. DoubleTap is then checked before Tap, so
			// a second tap inside the window never also yields a Tap.
			if (Input.GetMouseButtonUp(0) || touch.phase == TouchPhase.Ended || touch.phase ==  TouchPhase.Canceled) {
				
				if (dragRecording) {
					
					tQueue.Add(new GestureSample(GestureType.DragComplete, System.TimeSpan.FromMilliseconds(Time.time * 1000.0f), new Vector2(currentPosition.x, currentPosition.y),
					                               new Vector2(currentPosition.x,currentPosition.y),new Vector2(delta2.x,delta2.y),new Vector2(delta2.x,delta3d.y)));
					dragRecording	= false;
				}


				// The earlier return skips the flick check, so a double tap cannot also produce a
				// Flick.
				if (doubleTapRecording && doubleTapCounter >= 0) {	

					tQueue.Add(new GestureSample(GestureType.DoubleTap, System.TimeSpan.FromMilliseconds(Time.time * 1000.0f), new Vector2(currentPosition.x, currentPosition.y),
					                               new Vector2(currentPosition.x,currentPosition.y),new Vector2(delta2.x,delta2.y),new Vector2(delta2.x,delta3d.y)));
					
					tapRecording = false;
					doubleTapRecording = false;
					
					holdRecording = false;
					return;
				}
				if (tapCounter >= 0 && tapRecording) {
					// A release from (10,10) to (70,90) is exactly 100 pixels apart, which fails
					// the strict test, so no Tap is emitted.
					if ((tapStartPosition - currentPosition).magnitude < 100.0f) {
						tQueue.Add(new GestureSample(GestureType.Tap, System.TimeSpan.FromMilliseconds(Time.time * 1000.0f), new Vector2(currentPosition.x, currentPosition.y),
						                               new Vector2(currentPosition.x,currentPosition.y),new Vector2(delta2.x,delta2.y),new Vector2(delta2.x,delta3d.y)));
						doubleTapRecording = !doubleTapRecording;
						// A Tap opens the double-tap window, which lasts doubleTapTimeGap seconds
						// and is measured by the per-frame countdown above.
						doubleTapCounter	= doubleTapTimeGap;
						tapRecording		= false;
						holdRecording = false;
						return;
					}
					
				}
			}
			// A Flick needs at least 4 pixels of movement on the release frame. It can follow a
			// DragComplete on the same frame, but not a Tap or DoubleTap, since those return
			// early.
			if (delta3d.magnitude >= (4f)) {
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled || Input.GetMouseButtonUp(0)) {

					tQueue.Add(new GestureSample(GestureType.Flick, System.TimeSpan.FromMilliseconds(Time.time * 1000.0f), new Vector2(currentPosition.x, currentPosition.y),
					                               new Vector2(currentPosition.x,currentPosition.y),new Vector2(delta2.x,delta3d.y),new Vector2(delta2.x,delta3d.y)));
					Debug.Log("Flick: " + delta2);
					holdRecording = false;
					tapRecording = false;
					doubleTapRecording = false;
				}
			}
		}

	}
	
	public void checkPinch() {

		// The pinch is only tracked while exactly two fingers are down.
		if (fingersOnScreen != 2) {
			return;
		}

		Touch touchZero = Input.touches[0];
		Touch touchOne = Input.touches[1];

		Vector3 pos0	= new Vector3(touchZero.position.x, touchZero.position.y, 0.0f);
		Vector3 pos1	= new Vector3(touchOne.position.x, touchOne.position.y, 0.0f);

		float currentDist = Vector3.Distance(pos0, pos1);

		// The distance at the first two-finger frame is the baseline for the whole pinch.
		if (!pinching) {
			firstDistance 	= currentDist;
			pinching 		= true;
		}

		if (currentDist != oldDist) {
			// The magnitude is measured from the baseline, and the sign comes from this frame's
			// change. With first 200, old 220 and current 230, pinchDelta is +30; a later 225
			// gives -25. oldDist is not reset between pinches.
			int sign	= (currentDist - oldDist) < 0 ? -1 : 1;

			pinchDelta	= Mathf.Abs(firstDistance - currentDist) * sign;
			oldDist	= currentDist;
		} else {
			pinchDelta	= 0f;
		}
	}
	
	void Update () {

		updateGestures();
		
		checkPinch();
		
		checkTapsGesture();

		// The pinch ends only when no fingers remain, so lifting one of the two fingers still
		// blocks taps.
		if (pinching && fingersOnScreen == 0) {
			pinching	= false;
		}
	}
	
	void LateUpdate() {
		if (clearOnLateUpdate) { 
			flushGestures();
		}
	}
	
}
