/*
 * A lazily created singleton that owns the current InputProfile and forwards axis and button
 * queries to it. learnBinding spawns a temporary GameObject with an InputLearningFacility, which
 * reports back through onLearningPassCallback. That callback removes the object, registers the
 * finished binding and raises onLearningPass. Profiles are saved to PlayerPrefs as one XML string
 * per binding, under keys built from the profile name and the binding ID.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Input profile manager.
/// </summary>
public class InputProfileManager
{
	public	InputProfile	currentProfile;
	
	protected static InputProfileManager _self;
	
	GameObject				learningGameObject;
	
	/// <summary>
	/// The keys to check on a controller device.
	/// </summary>
	public	KeyCode[]				controllerKeysToCheck;
	/// <summary>
	/// The extra keys to check.
	/// </summary>
	public	KeyCode[]				extraKeysToCheck;
	
	/// <summary>
	/// The controller axis to check.
	/// </summary>
	public	String[]				controllerAxisToCheck;
	
	/// <summary>
	/// The denied binding keys during learning.
	/// </summary>
	public	Dictionary<KeyCode, Boolean>	deniedKeys;

	/// <summary>
	/// The key and axis arrays are public, so callers can replace them after construction. Every
	/// connected joystick name is logged once here.
	/// </summary>
	public InputProfileManager()	{
		extraKeysToCheck = new KeyCode[] {KeyCode.Numlock,KeyCode.CapsLock,KeyCode.ScrollLock,KeyCode.RightShift,
					KeyCode.LeftShift,KeyCode.RightControl,KeyCode.LeftControl,KeyCode.RightAlt,KeyCode.LeftAlt,KeyCode.LeftApple,
					KeyCode.RightApple,KeyCode.LeftWindows,KeyCode.RightWindows,KeyCode.Help,KeyCode.Print,KeyCode.AltGr,KeyCode.SysReq,KeyCode.Break,KeyCode.Menu
		};
		
		controllerAxisToCheck = new string[] {"Joy1 Axis1","Joy1 Axis2","Joy1 Axis3","Joy1 Axis4","Joy1 Axis5","Joy1 Axis6","Joy1 Axis7","Joy1 Axis8","Joy1 Axis9","Joy1 Axis10"};
		
		controllerKeysToCheck = new KeyCode[]{KeyCode.Joystick1Button0,KeyCode.Joystick1Button1,KeyCode.Joystick1Button2,KeyCode.Joystick1Button3,KeyCode.Joystick1Button4,
		KeyCode.Joystick1Button5,KeyCode.Joystick1Button6,KeyCode.Joystick1Button7,KeyCode.Joystick1Button8,KeyCode.Joystick1Button9,KeyCode.Joystick1Button10,KeyCode.Joystick1Button11,
		KeyCode.Joystick1Button12,KeyCode.Joystick1Button13,KeyCode.Joystick1Button14,KeyCode.Joystick1Button15,KeyCode.Joystick1Button16,KeyCode.Joystick1Button17,KeyCode.Joystick1Button18,
		KeyCode.Joystick1Button19,KeyCode.Joystick2Button0,KeyCode.Joystick2Button1,KeyCode.Joystick2Button2,KeyCode.Joystick2Button3,KeyCode.Joystick2Button4,
		KeyCode.Joystick2Button5,KeyCode.Joystick2Button6,KeyCode.Joystick2Button7,KeyCode.Joystick2Button8,KeyCode.Joystick2Button9,KeyCode.Joystick2Button10,KeyCode.Joystick2Button11,
		KeyCode.Joystick2Button12,KeyCode.Joystick2Button13,KeyCode.Joystick2Button14,KeyCode.Joystick2Button15,KeyCode.Joystick2Button16,KeyCode.Joystick2Button17,KeyCode.Joystick2Button18,
		KeyCode.Joystick2Button19,KeyCode.Joystick3Button0,KeyCode.Joystick3Button1,KeyCode.Joystick3Button2,KeyCode.Joystick3Button3,KeyCode.Joystick3Button4,
		KeyCode.Joystick3Button5,KeyCode.Joystick3Button6,KeyCode.Joystick3Button7,KeyCode.Joystick3Button8,KeyCode.Joystick3Button9,KeyCode.Joystick3Button10,KeyCode.Joystick3Button11,
		KeyCode.Joystick3Button12,KeyCode.Joystick3Button13,KeyCode.Joystick3Button14,KeyCode.Joystick3Button15,KeyCode.Joystick3Button16,KeyCode.Joystick3Button17,KeyCode.Joystick3Button18,
		KeyCode.Joystick3Button19,KeyCode.Joystick4Button0,KeyCode.Joystick4Button1,KeyCode.Joystick4Button2,KeyCode.Joystick4Button3,KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button5,KeyCode.Joystick4Button6,KeyCode.Joystick4Button7,KeyCode.Joystick4Button8,KeyCode.Joystick4Button9,KeyCode.Joystick4Button10,KeyCode.Joystick4Button11,
		KeyCode.Joystick4Button12,KeyCode.Joystick4Button13,KeyCode.Joystick4Button14,KeyCode.Joystick4Button15,KeyCode.Joystick4Button16,KeyCode.Joystick4Button17,KeyCode.Joystick4Button18,
		KeyCode.Joystick4Button19,KeyCode.JoystickButton0,KeyCode.JoystickButton1,KeyCode.JoystickButton2,KeyCode.JoystickButton3,KeyCode.JoystickButton4,
		KeyCode.JoystickButton5,KeyCode.JoystickButton6,KeyCode.JoystickButton7,KeyCode.JoystickButton8,KeyCode.JoystickButton9,KeyCode.JoystickButton10,KeyCode.JoystickButton11,
		KeyCode.JoystickButton12,KeyCode.JoystickButton13,KeyCode.JoystickButton14,KeyCode.JoystickButton15,KeyCode.JoystickButton16,KeyCode.JoystickButton17,KeyCode.JoystickButton18,
		KeyCode.JoystickButton19};

		currentProfile	= new InputProfile();
		
		deniedKeys		= new Dictionary<KeyCode, bool>();
		
		foreach(String joystickName in Input.GetJoystickNames()) {
			
			Debug.Log(joystickName);
		}
		
	}

	/// <summary>
	/// Created on first access with new, since this class is not a MonoBehaviour.
	/// </summary>
	public static InputProfileManager Self {
		get {
			if(_self == null) {
				_self = new InputProfileManager();
			}
			return _self;
		}
	}

	/// <summary>
	/// deniedKeys works as a set; isDenied checks only whether the key is present, never the stored
	/// value.
	/// </summary>
	public void addDeniedKey(KeyCode key) {
		deniedKeys[key]	= true;
	}
	
	public Boolean isDenied(KeyCode key) { 
		return deniedKeys.ContainsKey(key);
	}
	
	public void resetDeniedKeys() {
		// This replaces the dictionary rather than clearing it, so a reference held to the old one
		// keeps its contents.
		deniedKeys		= new Dictionary<KeyCode, bool>();
	}


	public float getAxis(String id) {
		return currentProfile.getAxis(id);
	}

	public float getProgressive(String id) {
		return currentProfile.getProgressive(id);
	}

	public bool getButton(String id) {
		return currentProfile.getButton(id);
	}
	
	public bool getButtonDown(String id) {
		return currentProfile.getButtonDown(id);
	}

	public bool getButtonUp(String id) {
		return currentProfile.getButtonUp(id);
	}


	public void registerBinding(InputEntry entry) {
		currentProfile.registerBinding(entry);
	}

	public int numbersOfPluggedControllers() {
		return Input.GetJoystickNames().Length;
	}

	/// <summary>
	/// An index at or beyond the number of joysticks throws. Blank or whitespace-only names are
	/// reported as "Unknown".
	/// </summary>
	public String getControllerName(int controller) {
		String jname	= Input.GetJoystickNames()[controller];

		if (jname.Trim() == String.Empty) {
			jname = "Unknown";
		}
		
		return jname;
	}
	/// <summary>
	/// Occurs when on learning pass.
	/// </summary>
	public event BindingLearningPass onLearningPass;
	/// <summary>
	/// Occurs when on learning invalid key.
	/// </summary>
	public event BindingInvalidKey	onLearningInvalidKey;

	/// <summary>
	/// The event is raised only when a handler is attached.
	/// </summary>
	public void onLearningInvalidKeyCallback(KeyCode key) { 
		if (onLearningInvalidKey != null) {
			onLearningInvalidKey(key);
		}
	}

	/// <summary>
	/// Both an abort and an end destroy the learning object, but only an end registers the binding.
	/// Subscribers are notified in every case, after that handling.
	/// </summary>
	public void onLearningPassCallback(LearningPassDescriptor pass, InputEntry binding) { 

		if (pass.pass == LearningPass.learningAborted) {
			
			GameObject.DestroyImmediate(learningGameObject);
		}

		if (pass.pass == LearningPass.learningEnded) {
			Debug.Log("Ended: "+pass.passDescriptorID);
			GameObject.DestroyImmediate(learningGameObject);

			currentProfile.registerBinding(binding);
		}

		if (onLearningPass != null) { 
			onLearningPass(pass, binding);
		}
	}

	/// <summary>
	/// The binding is null if id was never registered, and it is passed on as is. A second call
	/// replaces learningGameObject, so an earlier learning object would no longer be destroyed by
	/// the callback.
	/// </summary>
	public void learnBinding(String id, LearnDevice device) {

		learningGameObject			= new GameObject("InputLearning");
		InputLearningFacility clz	= learningGameObject.AddComponent<InputLearningFacility>();
		
		InputEntry binding			= currentProfile.getBindingByID(id);
		
		clz.learn(this, binding, device);
		
	}

	/// <summary>
	/// Writes a marker key "Controls_&lt;name&gt;", then one key per binding serialized with its
	/// runtime type. Profile "p1" with binding "Jump" is stored under "Controls_p1_Jump".
	/// </summary>
	public void saveProfile(String profileName) {

		if (currentProfile == null) {
			return;
		}

		PlayerPrefs.SetString("Controls_"+profileName, "yes");

		currentProfile.foreachBinding(delegate(string id, InputEntry entry) {
			
			String keyname = "Controls_"+profileName+"_"+id;
			
			XmlSerializer	xSer = new XmlSerializer(entry.GetType());
			StringWriter	sWr	= new StringWriter();
			
			xSer.Serialize(sWr, entry);
			
			PlayerPrefs.SetString(keyname, sWr.ToString());
			
		});
		
	}

	/// <summary>
	/// Only IDs already registered in currentProfile are looked up, so saved bindings for unknown
	/// IDs are ignored, and nothing happens without the marker key.
	/// </summary>
	public void loadProfile(String profileName) {

		if (currentProfile == null) {
			return;
		}

		try {

			if (!PlayerPrefs.HasKey("Controls_"+profileName)) {
				return;
			}

			// Loaded entries are collected first because registerBinding writes to the dictionary
			// being enumerated, which would throw during the enumeration.
			List<InputEntry>	cntList	= new List<InputEntry>();
			
			currentProfile.foreachBinding(delegate(string id, InputEntry entry) {
				
				String keyname = "Controls_"+profileName+"_"+id;
				
				if (!PlayerPrefs.HasKey(keyname)) {
					return;
				}
				
				String data = PlayerPrefs.GetString(keyname);
				
				StringReader	sRd	= new StringReader(data);
				XmlSerializer	xSer = new XmlSerializer(entry.GetType());
				
				XmlReaderSettings	settings = new XmlReaderSettings();
				// A null XmlResolver stops the reader from resolving external resources named in
				// the stored XML.
				settings.XmlResolver	= null;
				
				InputEntry en	= (InputEntry)xSer.Deserialize(XmlReader.Create(sRd, settings));
				
				
				cntList.Add(en);
				
			});
			
			foreach(InputEntry entry in cntList) {
				
				currentProfile.registerBinding(entry);
			}


		} catch {
			// Any read or deserialization error ends up here. Registration happens only after the
			// collection pass, so a failure there leaves the profile unchanged.
			Debug.Log("Unable to load control config");
		}
	}
}
