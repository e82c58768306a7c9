using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One learning step: what to detect, which binding slot a learned key fills (1 for key1, 2 for
/// key2, 0 when unused) and the ID reported to the manager.
/// </summary>
public class LearningPassDescriptor {
	public LearningPass pass;
	public int keyToUse;
	public string passDescriptorID;

	public LearningPassDescriptor(LearningPass _pass, int _keyToUse, string _passDescriptorID) {
		pass=_pass;
		keyToUse=_keyToUse;
		passDescriptorID=_passDescriptorID;
	}
}
/// <summary>
/// Runs an interactive rebinding session for one InputEntry. learn picks an ordered list of passes
/// from a table indexed by binding type and device; each frame Update reports a newly started pass
/// to the manager, waits for controller axes to settle near centre, then polls for keys, controller
/// buttons or axis movement. Every learned key is checked against and added to the manager's denied
/// set, written into the binding and advances the pass; after the last pass, or on Escape, the
/// manager receives a learningEnded or learningAborted descriptor.
/// </summary>
public class InputLearningFacility : MonoBehaviour {

	InputProfileManager master;
	LearningPassDescriptor learning=null;
	LearningPassDescriptor oldLearning=null;
	
	/// <summary>
	/// Becomes true once the positive controller key of an axis is learned, so the next controller
	/// button is taken as the negative one.
	/// </summary>
	bool axisKeySwitched=false;
	int currentPass=0;
	List<UnityEngine.Event>eventsQueue;
	
	/* the target we are working with*/
	InputEntry bindingToLearn;
	LearnDevice deviceToLearn;

	/// <summary>
	/// Indexed [binding type, device] by casting the enums, so their values must lie within 0..2
	/// and 0..1 to fit the 3 by 2 table.
	/// </summary>
	LearningPassDescriptor [,][] learningProcess;

		void initVars() {
			eventsQueue=new List<UnityEngine.Event>();
			// Rebuilt on every learn call, which also empties any queued key events.
			learningProcess = new LearningPassDescriptor[3,2][];
			learningProcess[(int)InputType.Axis,(int)LearnDevice.keyboard]= new LearningPassDescriptor[] {
						new LearningPassDescriptor(LearningPass.learnKey,1,"KEY_POSITIVE_AXIS"),
						new LearningPassDescriptor(LearningPass.learnKey,2,"KEY_NEGATIVE_AXIS")
						};
			learningProcess[(int)InputType.Axis,(int)LearnDevice.controller]= new LearningPassDescriptor[] {
						new LearningPassDescriptor(LearningPass.learnAxis,0,"CONTROLLER_AXIS")
						};
			learningProcess[(int)InputType.Button,(int)LearnDevice.keyboard]= new LearningPassDescriptor[] {
						new LearningPassDescriptor(LearningPass.learnKey,1,"KEY_BUTTON")
						};
			learningProcess[(int)InputType.Button,(int)LearnDevice.controller]= new LearningPassDescriptor[] {
						new LearningPassDescriptor(LearningPass.learnControllerButton,0,"CONTROLLER_BUTTON")
						};
			learningProcess[(int)InputType.Progressive,(int)LearnDevice.keyboard]= new LearningPassDescriptor[] {
						new LearningPassDescriptor(LearningPass.learnKey,1,"KEY_PROGRESSIVE")
						};
			learningProcess[(int)InputType.Progressive,(int)LearnDevice.controller]= new LearningPassDescriptor[] {
						new LearningPassDescriptor(LearningPass.learnProgressive,0,"CONTROLLER_PROGRESSIVE")
						};
		}

		void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && learning!=null) {
			endProcess();
			return ;
		}

		if (learning==null)
			return ;

		// Comparing IDs reports each pass once; axis and progressive bindings then wait for all
		// axes to drop back so an input still held from before is not learned at once.
		if (oldLearning==null || learning.passDescriptorID!=oldLearning.passDescriptorID) {
			master.onLearningPassCallback(learning,bindingToLearn);
			if (bindingToLearn.type==InputType.Axis || bindingToLearn.type==InputType.Progressive)
				waitAxisReset=true;
			oldLearning=learning;
		}

		if (waitAxisReset==true)
			handleAxisReset();

		// Axis passes return here, so they never fall through to key or button learning.
		if (learning!=null && (learning.pass==LearningPass.learnAxis || learning.pass==LearningPass.learnProgressive))  {
			if (!waitAxisReset) {
				learnAxis();
				return ;
			}
		}

		if (learning!=null && learning.pass==LearningPass.learnControllerButton) {
			learnButton();
		} else
		if (learning.pass==LearningPass.learnKey){
			learnKey();
		}
	}

	/// <summary>
	/// Key-up events are queued only during key passes; learnKey drains the queue on a later
	/// Update.
	/// </summary>
	void OnGUI() {
		if (learning!=null && learning.pass==LearningPass.learnKey) {
			UnityEngine.Event e=UnityEngine.Event.current;
			if (e.type==EventType.KeyUp) {
				eventsQueue.Add(e);
			}
		}
	}

	public void learn(InputProfileManager manager, InputEntry binding, LearnDevice device) {
		Debug.Log("Learning started");
		initVars();
		axisKeySwitched=false;
		master=manager;
		currentPass=0;
		deviceToLearn=device;
		bindingToLearn=binding;
		learning=learningProcess[(int)bindingToLearn.type,(int)deviceToLearn][currentPass];
	}

	/// <summary>
	/// Returns false and notifies the manager when the key is already denied; otherwise reserves it
	/// so later passes cannot reuse it.
	/// </summary>
	public bool handleDeniedKeys(KeyCode key) {
		if (master.isDenied(key)) {
			master.onLearningInvalidKeyCallback(key);
			return false;
		}
		master.addDeniedKey(key);
		return true;
	}

	public void keyLearned(KeyCode key) {
		if (!handleDeniedKeys(key))
			return ;

		// Slot 1 fills key1 and slot 2 fills key2; any other value writes nothing but still
		// advances.
		switch(learning.keyToUse) {
			case 1: 
				bindingToLearn.key1=key;
				break;
			case 2: 
				bindingToLearn.key2=key;
				break;
		}
		
		nextPass();
	}

	public void buttonLearned(KeyCode key) {
		if (!handleDeniedKeys(key))
			return ;

		bindingToLearn.key2=key;
		master.addDeniedKey(key);
		nextPass();
	}

	public void controllerPositiveLearned(KeyCode key) {
		if (!handleDeniedKeys(key))
			return ;
		bindingToLearn.alt1Key=key;
		// The pass itself is not advanced: this descriptor only tells the manager to prompt for
		// the negative key, and since learning is unchanged Update does not report the pass again.
		LearningPassDescriptor nlp=new LearningPassDescriptor(LearningPass.learnAxis,0,"KEY_NEGATIVE_AXIS");
		master.onLearningPassCallback(nlp,bindingToLearn);
	}

	public void controllerNegativeLearned(KeyCode key) {
		if (!handleDeniedKeys(key))
			return ;
		bindingToLearn.alt2Key=key;
		nextPass();
	}

	/// <summary>
	/// Choosing a real axis clears the alternative controller keys so the binding relies on the
	/// axis alone.
	/// </summary>
	public void axisLearned(string axisID) {
		bindingToLearn.axisMapping=axisID;
		bindingToLearn.alt1Key=KeyCode.None;
		bindingToLearn.alt2Key=KeyCode.None;
		nextPass();
	}

	public void endProcess() {
		currentPass=0;
		learning=null;
		oldLearning=null;
		Debug.Log("Learning Aborted");
		LearningPassDescriptor np=new LearningPassDescriptor(LearningPass.learningAborted,0,string.Empty);
		master.onLearningPassCallback(np,bindingToLearn);
	}

	public void nextPass() {
		currentPass++;
		// Ends when the counter reaches the pass count, e.g. a keyboard axis has two passes, so
		// after the second currentPass is 2 and learning finishes.
		if (currentPass==learningProcess[(int)bindingToLearn.type,(int)deviceToLearn].Length) {
			currentPass=0;
			learning=null;
			oldLearning=null;
			Debug.Log("Learning Ended");
			LearningPassDescriptor np=new LearningPassDescriptor(LearningPass.learningEnded,0,string.Empty);
			master.onLearningPassCallback(np,bindingToLearn);
		} else {
			Debug.Log("Next pass");
			learning=learningProcess[(int)bindingToLearn.type,(int)deviceToLearn][currentPass];
		}
	}

	public void learnButton() {
		KeyCode res=checkControllerButton();
		if (res!=KeyCode.None)
			buttonLearned(res);
	}

	public UnityEngine.KeyCode checkControllerButton() {
		// The first listed key released this frame wins.
		foreach(KeyCode key in master.controllerKeysToCheck) {
			if (Input.GetKeyUp(key)) {
				return key;
			}
		}
		return UnityEngine.KeyCode.None;
	}

	public void learnKey() {
		// Only the most recent queued key-up is used and older ones are dropped; without queued
		// events the manager's extra key list is polled instead.
		if (eventsQueue.Count>0) {
			UnityEngine.Event evt=eventsQueue[eventsQueue.Count-1];
			eventsQueue.Clear();
			keyLearned(evt.keyCode);
		} else {
			foreach(KeyCode key in master.extraKeysToCheck) {
				if (Input.GetKeyUp(key)) {
					keyLearned(key);
					break;
				}
			}
		}
	}

	public void learnAxis() {
		KeyCode rsp=checkControllerButton();
		// The first controller button becomes the positive key and the second the negative one,
		// which ends the pass; with no button, any axis pushed past 0.9 in either direction is
		// taken.
		if (rsp!=KeyCode.None && !axisKeySwitched) {
			axisKeySwitched=true;
			controllerPositiveLearned(rsp);
		} else
		if (rsp!=KeyCode.None && axisKeySwitched) {
			controllerNegativeLearned(rsp);
		} else
		foreach(string axis in master.controllerAxisToCheck) {
			if (Mathf.Abs(Input.GetAxis(axis))>0.9f) {
				axisLearned(axis);
				break;
			}
		}
	}

	bool waitAxisReset=false;

	/// <summary>
	/// Waiting lasts until every axis is below 0.4, e.g. one axis at 0.5 keeps it waiting; this
	/// lies well under the 0.9 needed to learn an axis.
	/// </summary>
	public void handleAxisReset() {
		bool resetAll=true;
		foreach(string axis in master.controllerAxisToCheck) {
			resetAll&= Mathf.Abs(Input.GetAxis(axis))<0.4;
		}

		if (resetAll)
			waitAxisReset=false;

	}
}
