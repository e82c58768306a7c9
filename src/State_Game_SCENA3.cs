/*
 * Runs one game scene as a frame-driven sequence: the player sits in a classroom, sneaks up to
 * drink while the teacher is at the board, runs to a bathroom, knocks over a bottle, turns a lever
 * on a caretaker, and then hands off to a rescue state. onStateEnter builds the level through
 * LevelMan, and update dispatches on the integer state to _1U.._4U, then handles clicks. Most
 * steps are driven by string tags that LevelMan behaviours put in onWalkFinished or
 * onAnimFinished; each handler resets the tag it consumes so it fires once. Timed follow-ups are
 * chained through Easing completion callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.XPath;


/// <summary>
/// Holds every piece of scene progress as public fields, so the per-state update methods and the
/// Easing callbacks all read and write the same values.
/// </summary>
public class State_Game_SCENA3 : State {
	
	/// <summary>
	/// Phase selector for update: 1 classroom, 2 walking out of class, 3 bathroom and lever, 4
	/// rescue hand-off; it only rises through NextState.
	/// </summary>
	public int state = 0;
	/// <summary>
	/// Lets _3U run its setup once; onStateEnter sets it false, and only _3U sets it true.
	/// </summary>
	public bool stateInitialized = false;
	
	public int bevanda01ID = 0;
	public int bevanda02ID = 0;
	public int bevanda03ID = 0;
	public int bevanda04ID = 0;
	
	public int levaID = 0;
	
	/// <summary>
	/// These fields hold the integer handles returned by LM.AddCharacter and LM.AddObject, used as
	/// indexes into LM's behaviour and object lists.
	/// </summary>
	public int bidelloID = 0;
	public int portaSX = 0;
	public int portaDX = 0;
	
	public int banco06ID = 0;
	
	public int maestraSedutaID = 0;
	public int maestraCharacterID = 0;
	
	public int bottiglioneID = 0;
	public int sequenzaBottiglioneID = 0;
	
	public LevelMan LM;
	
	public int oldLevelID = 0;
	
	/// <summary>
	/// Remembers what the last click targeted, so the pick-up handlers in _1U know it frames later
	/// when the walk and animation tags arrive.
	/// </summary>
	public int pickedObjectID = 0;
	public string pickedObjectName = string.Empty;
	public string pickAnim = string.Empty;
	public string pickSound = string.Empty;
	/// <summary>
	/// Direction passed to the player's animations: 1 or -1, chosen from the anchor's rotation in
	/// update.
	/// </summary>
	public int pickSign = -1;
	
	/// <summary>
	/// Teacher phase string switched on in _1U: SPIEGA, VAIASCRIVERE, VERSOLAVAGNA, SCRIVE,
	/// VERSOSEDIA, or SGRIDASEDUTA while scolding.
	/// </summary>
	public string maestraSTATE = string.Empty;
	public string oldMaestraSTATE = string.Empty;
	
	/// <summary>
	/// Durations compared against the elapsed counters, which are summed from Time.deltaTime.
	/// </summary>
	public float quantoSpiega = 0;
	public float quantoScrive = 0;
	public float elapsedSpiega = 0;
	public float elapsedScrive = 0;
	
	public string playerSTATE = string.Empty;
	
	public string latoPorta = string.Empty;
	public int portaID = 0;
	
	/// <summary>
	/// Counts drinks taken; reaching 4 ends the classroom phase.
	/// </summary>
	public int bevute = 0;
	public int fattaPipi = 0;
	public int fattaPupu = 0;	
	
	/// <summary>
	/// Set once the bottle falls; after that, opening the left door unlocks the lever instead of
	/// leading to the toilet.
	/// </summary>
	public bool bottiglioneCaduto = false;
	public bool levaAperta = false;
	
	public Vector3 playerCameraOffset = Vector3.zero;
	
	public bool done = false;
	public bool exiting = false;
	/// <summary>
	/// When true, standing up no longer triggers a scolding; it is set from the fourth drink
	/// onward.
	/// </summary>
	public bool maestraNonPuoSgridare = false;
	
	/// <summary>
	/// spazza enables the sweeping sound check in _3U, and spazzasuonato stops that sound from
	/// repeating within one frame window.
	/// </summary>
	public bool spazza = false;
	public bool spazzasuonato = false;
	/// <summary>
	/// True while a drink animation plays; update ignores clicks during that time.
	/// </summary>
	public bool bevendo = false;
	
	public State_Game_SCENA3() {}
    
	/// <summary>
	/// Builds the scene in a fixed order: LevelMan, player, both levels, characters and objects,
	/// then camera, score, music and the starting field values.
	/// </summary>
	public override void onStateEnter() {
		
		UnityEngine.Object LMO = Resources.Load ("#LevelMan");
		GameObject LMInst = UnityEngine.Object.Instantiate(LMO, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
		LM = LMInst.GetComponent<LevelMan>();
		
		LM.Initialize();
		LM.backToMenu = false;
		
		// FAI SVANIRE IL FADING NERO INIZIALE
		EvilCameraManager.Self.FadeIn(1f);
		
		LM.LoadAndInstantiatePlayer();
		LM.LoadAndAddLevel("SCUOLA01", true, true);
		LM.LoadAndAddLevel("SCUOLA02", true, true);
		
		EvilLogger.log("Entering 'State_Game_SCENA2' State");
		
		// Two teacher characters are added: a seated one placed at its marker and a walking one
		// parked at x = -100, out of view; _1U swaps their visibility when she goes to the board.
		maestraSedutaID = LM.AddCharacter("character_MAESTRA", LM.GetPlaceholderPos("#MAESTRASEDUTA"), false, false);
		LM.characterBehaviours[maestraSedutaID].PlayAnim("IDLE-Scuola", false);
		maestraCharacterID = LM.AddCharacter("character_MAESTRA", new Vector3(-100.0f, 0.0f, 0.0f), true);
		
		// Each level is activated before its own objects are placed; SCUOLA01 is activated last,
		// at #START, so play begins there.
		LM.ActivateLevel("SCUOLA01", Vector3.zero, false);
		
		bevanda01ID = LM.AddObject("object_BEVANDA01", LM.GetPlaceholderPos("#BEVANDA01"));
		bevanda02ID = LM.AddObject("object_BEVANDA02", LM.GetPlaceholderPos("#BEVANDA02"));
		bevanda03ID = LM.AddObject("object_BEVANDA03", LM.GetPlaceholderPos("#BEVANDA03"));
		bevanda04ID = LM.AddObject("object_BEVANDA04", LM.GetPlaceholderPos("#BEVANDA04"));
		
		banco06ID = LM.AddObject("object_BANCO06", LM.GetPlaceholderPos("#BANCO06"));
		LM.objectBehaviours[banco06ID].PlayAnimAndStop("seduto", false);
		
		LM.ActivateLevel("SCUOLA02", Vector3.zero, false);
		
		bidelloID = LM.AddCharacter("character_BIDELLO", LM.GetPlaceholderPos("#BIDELLOPOS"), false, true);
		LM.characterBehaviours[bidelloID].PlayAnim("IDLE-Scuola");
		
		portaSX = LM.AddObject("object_PORTASX", LM.GetPlaceholderPos("#PORTASX"));
		portaDX = LM.AddObject("object_PORTADX", LM.GetPlaceholderPos("#PORTADX"));
		
		bottiglioneID = LM.AddObject("object_BOTTIGLIONE", LM.GetPlaceholderPos("#BOTTIGLIONE1"));
		// The falling-bottle sequence object is parked at x = -100 until AnimazionePupu moves it
		// to its marker.
		sequenzaBottiglioneID = LM.AddObject("object_SEQUENZABOTTIGLIONE", new Vector3(-100,0,0));
		
		LM.objectBehaviours[portaSX].PlayAnimAndStop("CHIUSA");
		LM.objectBehaviours[portaDX].PlayAnimAndStop("CHIUSA");
		
		levaID = LM.AddObject("object_LEVA", LM.GetPlaceholderPos("#LEVA"));
		LM.objectBehaviours[levaID].PlayAnimAndStop("CHIUSA");
		// The lever starts with no clickables; _3U turns them on only after the bottle has fallen
		// and the left door is opened.
		LM.objectBehaviours[levaID].DeactivateAllMyClickables();
		
		// This reactivation after SCUOLA02 makes SCUOLA01 the visible level at start.
		LM.ActivateLevel("SCUOLA01", LM.GetPlaceholderPos("#START"), false);
		
		LM.playerBehaviour.SetWalkNormal();
		
		oldLevelID = 0;
		
		pickedObjectID = 0;
		pickedObjectName = string.Empty;
		pickAnim = string.Empty;
		pickSound = string.Empty;
		pickSign = -1;
		
		oldMaestraSTATE = string.Empty;
		
		elapsedSpiega = 0;
		elapsedScrive = 0;
		
		latoPorta = string.Empty;
		portaID = 0;
		
		bevute = 0;
		fattaPipi = 0;
		fattaPupu = 0;	
		
		bottiglioneCaduto = false;
		
		done = false;
		exiting = false;
		
		maestraNonPuoSgridare = false;
		
		bevute = 0;
		
		CameraMan.S.SetCameraSize(6.0f);
		CameraMan.S.smoothZoomTime = 1.0f;
		CameraMan.S.smoothFollowTime = 1.0f;
		CameraMan.S.SetTargetToFollow(LM.charactersObjs[maestraSedutaID].transform);
		
		// The scene starts in the classroom phase, with the teacher explaining and the player
		// seated.
		state = 1;
		
		LM.ShowScore();
		
		quantoSpiega = 6.0f;
		quantoScrive = 10.0f;
		
		maestraSTATE = "SPIEGA";
		playerSTATE = "SEDUTO";
		
		bottiglioneCaduto = false;
		
		levaAperta = false;
		
		LM.exitingFromLevel = false;
		
		// Cleared so that the _3U setup block runs when phase 3 begins.
		stateInitialized = false;
		
		LM.globalScaleMUL = 0.25f;
		
		playerCameraOffset = new Vector3(0,3f,0);
		
		LM.inputEnabled = true;
		LM.inputEnabledGUI = true;
		
		EvilAudioManager.Self.SetMusicFadeTime(2f);
		EvilAudioManager.Self.PlayMusic("GameMusic", true);
	} // onStateEnter
	
	/// <summary>
	/// Called each frame: the back-to-menu check, then the pause check, then the phase method, then
	/// click handling.
	/// </summary>
	public override void update()
	{	
		// Checked before pause, so returning to the menu also works while paused; LevelMan is
		// unloaded and destroyed before the state change.
		if(LM.backToMenu == true)
		{
			LM.UnloadALL();
			UnityEngine.Object.Destroy (LM.gameObject);
			goToState("MainMenu");
			return;
		}

		// While paused, neither the phase logic nor click handling runs.
		if(LM.pause == true)
			return;

		// Any other state value does nothing here, but clicks are still handled below.
		switch(state)
		{
			case 1:  _1U(); break;
			case 2:  _2U(); break;
			case 3:  _3U(); break;
			case 4:  _4U(); break;
		
			default: break;
		}
			
		// A click is read from LM.clicked, and its targets from LM.clickablesClicked.
		if(LM.clicked == true)
		{
			// Returns before LM.clicked is cleared, so a click made during a drink stays pending
			// until bevendo is false again.
			if(bevendo)
				return;
			
			// The first click while seated stands the player up beside the desk and moves the
			// camera to the player; in phase 1, _1U reacts on the next frame by scolding if
			// allowed.
			if(playerSTATE == "SEDUTO")
			{
				playerSTATE = "INPIEDI";
				
				CameraMan.S.smoothFollowTime = 1.0f;
				CameraMan.S.SetTargetToFollow(LM.player.transform, playerCameraOffset);
				
				LM.player.transform.position = LM.GetPlaceholderPos("#ACESSOALBANCO");
				LM.playerBehaviour.PlayAnimIdle();
				
				LM.objectBehaviours[banco06ID].PlayAnimAndStop("inpiedi", false);
			}
			
			// Cleared here so one click is processed only once.
			LM.clicked = false;
			
			bool foundPickable = false;
			foreach(string clickable in LM.clickablesClicked)
			{
				// Maps a clickable to its pick-up anchor; for example, "c_BEVANDA01" becomes
				// "#R_BEVANDA01", then pickedObjectName "BEVANDA01" and the index of
				// "OBJECT_BEVANDA01".
				string clickName = clickable.Replace("c_", "#R_");
				
				Transform anchor = LM.GetPlaceholderTransform(clickName);
				
				if(anchor != null)
				{
					foundPickable = true;
					
					pickedObjectName = clickName.Replace("#R_", string.Empty).ToUpper();
					pickedObjectID = LM.objectsName.IndexOf("OBJECT_" + pickedObjectName);
					
					// The anchor's scale picks the reach animation: x == 1 over, else y == 1
					// middle, else z == 1 down; if none equals 1, the previous pickAnim and
					// pickSound are kept.
					if(anchor.localScale.x == 1)
					{ 
						pickAnim = "BRING-Over";
						pickSound = "eroeJump2"; 
					}
					else if(anchor.localScale.y == 1)
					{ 
						pickAnim = "BRING-Middle";
						pickSound = "eroeInteract2"; 
					}
					else if(anchor.localScale.z == 1)
					{ 
						pickAnim = "BRING-Down";
						pickSound = "eroeInteract1"; 
					}
					
					// localEulerAngles are in 0..360, so only an x rotation under 2 degrees gives
					// 1; a slight negative tilt reads near 360 and gives -1.
					if(anchor.localEulerAngles.x < 2)
						pickSign = 1;
					else
						pickSign = -1;
					
					// The walk to the object starts only when the player holds no currentObject.
					if(LM.playerBehaviour.currentObject == null)
						LM.playerBehaviour.FindPathWorldSpace(anchor.position, "PICKOBJECTWALK", false, true);
				}
			}
			
			
			// Bench, door and free-walk handling runs only when no clicked item had a pick-up
			// anchor; each door click disables input until the bathroom sequence gives it back.
			if (!foundPickable)
			{
				if(LM.clickablesClicked.Contains("c_BANCO06"))
				{
					Debug.Log("CLICK TO BANCO");
					LM.clickablesClicked.Remove("c_BANCO06");
					LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#ACESSOALBANCO"), "ARRIVATOALBANCO", false, true);
				}
				
				if(LM.clickablesClicked.Contains("c_PORTASX"))
				{
					Debug.Log("CLICK TO PORTASX");
					LM.clickablesClicked.Remove("c_PORTASX");
					LM.inputEnabled = false;
					LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#APRIPORTASX"), "ARRIVATOPORTASX", true, true);
				}
				
				if(LM.clickablesClicked.Contains("c_PORTADX"))
				{
					Debug.Log("CLICK TO PORTADX");
					LM.clickablesClicked.Remove("c_PORTADX");
					LM.inputEnabled = false;
					LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#APRIPORTADX"), "ARRIVATOPORTADX", true, true);
				}
				
				if(LM.playerBehaviour != null && LM.inputEnabled && !LM.exitingFromLevel)	// usa questa per spostare il player
					LM.playerBehaviour.FindPathScreenSpace(Input.mousePosition, false, true);
			}
			
			// Checked whether or not a pickable was found, so a lever click always ends with the
			// walk tagged ALLALEVA.
			if(LM.clickablesClicked.Contains("c_LEVA"))
			{
				LM.inputEnabled = false;
				LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#R_LEVA"), "ALLALEVA", true, true);
			}
		}
	} // update
	
	/// <summary>
	/// Advances to the next phase and clears done, so the next phase's one-time block in _4U can
	/// run.
	/// </summary>
	public void NextState()
	{
		done = false;
		int oldS = state;
		state++;
		Debug.Log("STATE CHANGE: " + oldS + " TO " + state);
	}
	
	/// <summary>
	/// Classroom phase: runs the teacher's explain and write cycle, then the player's walk and
	/// animation tag handlers, and moves to phase 2 after four drinks.
	/// </summary>
	public void _1U()
	{	
		switch(maestraSTATE)
		{
		// Standing up is checked only in SPIEGA, so the player can move freely while the teacher
		// walks to the board, writes, and walks back; elapsedSpiega is not reset by a scolding.
		case "SPIEGA":
			if(playerSTATE == "INPIEDI" && !maestraNonPuoSgridare)
				MaestraSgrida("CATTEDRA");
			else
			{
				elapsedSpiega += Time.deltaTime;
				LM.characterBehaviours[maestraSedutaID].PlayAnim("IDLE-Scuola", false);
				
				if(elapsedSpiega > quantoSpiega)
				{
					elapsedSpiega = 0;
					maestraSTATE = "VAIASCRIVERE";
				}
			}
			break;
		// Hides the seated teacher and shows the walking one at the chair marker before sending
		// her to the board.
		case "VAIASCRIVERE":
			LM.charactersObjs[maestraSedutaID].SetActive(false);
			LM.charactersObjs[maestraCharacterID].SetActive(true);
			LM.characterBehaviours[maestraCharacterID].transform.position = LM.GetPlaceholderPos("#MAESTRASEDIA");
			LM.characterBehaviours[maestraCharacterID].FindPathWorldSpace(LM.GetPlaceholderPos("#MAESTRALAVAGNA"), "ALLALAVAGNA");
			maestraSTATE = "VERSOLAVAGNA";
			break;
		case "VERSOLAVAGNA":
			// Waits for the walk tag; the tag is reset before the writing animation so this branch
			// runs once.
			if(LM.characterBehaviours[maestraCharacterID].onWalkFinished == "ALLALAVAGNA")
			{
				LM.characterBehaviours[maestraCharacterID].ResetWalkFinishedStatus();
				LM.characterBehaviours[maestraCharacterID].PlayAnim("SCRITTA");
				maestraSTATE = "SCRIVE";
			}
			break;
		case "SCRIVE":
			elapsedScrive += Time.deltaTime;
			// With quantoScrive = 10, she writes until the summed frame times pass 10, then walks
			// back.
			if(elapsedScrive > quantoScrive)
			{
				elapsedScrive = 0;
				LM.characterBehaviours[maestraCharacterID].FindPathWorldSpace(LM.GetPlaceholderPos("#MAESTRASEDIA"), "ALLASEDIA");
				maestraSTATE = "VERSOSEDIA";
			}
			break;
		case "VERSOSEDIA":
			// Swaps back: the walking teacher is stopped, hidden and parked at x = -100, and the
			// seated one is shown at #MAESTRASEDUTA.
			if(LM.characterBehaviours[maestraCharacterID].onWalkFinished == "ALLASEDIA")
			{
				LM.characterBehaviours[maestraCharacterID].ResetWalkFinishedStatus();
				LM.characterBehaviours[maestraCharacterID].MyStopAnimation();
				LM.charactersObjs[maestraCharacterID].SetActive(false);
				LM.charactersObjs[maestraCharacterID].transform.position = new Vector3(-100.0f, 0.0f, 0.0f);
				LM.charactersObjs[maestraSedutaID].SetActive(true);
				LM.charactersObjs[maestraSedutaID].transform.position = LM.GetPlaceholderPos("#MAESTRASEDUTA");
				maestraSTATE = "SPIEGA";
			}
			break;
		}
		
		// SGRIDASEDUTA has no case above; this tag, set when the scolding animation ends, returns
		// her to SPIEGA and sends the player back to the desk.
		if(LM.characterBehaviours[maestraSedutaID].onAnimFinished == "FINESGRIDATA")
		{
			LM.characterBehaviours[maestraSedutaID].ResetAnimFinishedStatus();
			LM.characterBehaviours[maestraSedutaID].PlayAnim("IDLE-Scuola", false);
			maestraSTATE = "SPIEGA";
			PlayerRitornaAlPosto();
		}
		
		// The end of the walk back after a scolding: the player is hidden, the desk shows the
		// seated animation, and input disabled by MaestraSgrida comes back.
		if(LM.playerBehaviour.onWalkFinished == "SGRIDATOARRIVATO")
		{
			LM.playerBehaviour.ResetWalkFinishedStatus();
			Debug.Log("SEDUTO");
			playerSTATE = "SEDUTO";
			LM.player.transform.position = new Vector3(-100.0f, 0.0f, 0.0f);
			LM.objectBehaviours[banco06ID].PlayAnim("seduto", false);
			LM.inputEnabled = true;
			LM.inputEnabledGUI = true;
		}
		
		// Reached after a bench click; the player sits without any scolding.
		if(LM.playerBehaviour.onWalkFinished == "ARRIVATOALBANCO")
		{
			LM.playerBehaviour.ResetWalkFinishedStatus();
			PlayerSiediti();
		}


		// questa serve per il prendi oggetti
		if(LM.playerBehaviour.onWalkFinished == "PICKOBJECTWALK")
		{
			// On arrival at an object, the reach animation plays with -pickSign and tags ONPICKUP.
			LM.playerBehaviour.ResetWalkFinishedStatus();
			LM.playerBehaviour.PlayAnim(pickAnim, -pickSign, "ONPICKUP");
			EvilAudioManager.Self.PlaySFX(pickSound, "sfx", 1.0f, 0.1f);
		}
		
		// questa serve per il prendi oggetti
		if(LM.playerBehaviour.onAnimFinished == "ONPICKUP")
		{
			// The picked object is hidden, and only the four drink objects start a drink; scores
			// are 5, 10, 5 and 15.
			LM.playerBehaviour.ResetAnimFinishedStatus();
			
			LM.objectBehaviours[pickedObjectID].DeactivateAndHide();
			
			// From the fourth drink on, maestraNonPuoSgridare is set, so standing is no longer
			// punished.
			if(pickedObjectID == bevanda01ID)
			{
				bevendo = true;
				
				bevute++;
				if(bevute >= 4)
					maestraNonPuoSgridare = true;
				
				LM.playerBehaviour.PlayAnim("BEVI-Lattina01", pickSign, "FINITODIBERE");
				EvilAudioManager.Self.PlaySFX("eroeCannucciaLattina", "sfx", 1.0f, 0.1f);	
				
				LM.AddScore(5, CatalogManager.Self["DISSETATO"], LM.player.transform.position);
			}
			else if(pickedObjectID == bevanda02ID)
			{
				bevendo = true;
				
				bevute++;
				if(bevute >= 4)
					maestraNonPuoSgridare = true;
				
				LM.playerBehaviour.PlayAnim("BEVI-Coca", pickSign, "FINITODIBERE");
				EvilAudioManager.Self.PlaySFX("eroeCannucciaCoca", "sfx", 1.0f, 0.1f);	
				
				LM.AddScore(10, CatalogManager.Self["MEGASETE"], LM.player.transform.position);
			}
			else if(pickedObjectID == bevanda03ID)
			{
				bevendo = true;
				
				bevute++;
				if(bevute >= 4)
					maestraNonPuoSgridare = true;
				
				LM.playerBehaviour.PlayAnim("BEVI-Lattina02", pickSign, "FINITODIBERE");
				EvilAudioManager.Self.PlaySFX("eroeCannucciaLattina", "sfx", 1.0f, 0.1f);	
				
				LM.AddScore(5, CatalogManager.Self["DISSETATO"], LM.player.transform.position);
			}
			else if(pickedObjectID == bevanda04ID)
			{
				bevendo = true;
				
				bevute++;
				if(bevute >= 4)
					maestraNonPuoSgridare = true;
				
				LM.playerBehaviour.PlayAnim("BEVI-Fagiolata", pickSign, "FINITODIBERE");
				EvilAudioManager.Self.PlaySFX("eroeCannucciaFagioli", "sfx", 1.0f, 0.1f);
				
				LM.AddScore(15, CatalogManager.Self["ALIMEST"], LM.player.transform.position);
			}
			
			// The easing is used only as a delay; its callback clears bevendo and returns to idle
			// even if the FINITODIBERE tag is never seen.
			Easing.easeFloat(0, 10, 2, EasingType.Linear).setOnEasingComplete(() =>
			{
				bevendo = false;
				LM.playerBehaviour.ResetAnimFinishedStatus();
				LM.playerBehaviour.PlayAnimIdle();
			});
		}
		
		// Waits until the fourth drink has finished; this block runs once, because NextState moves
		// update away from _1U in the same frame.
		if(bevute >= 4 && !bevendo)
		{
			LM.playerBehaviour.currentIdleAnim = "SCAPPA-Bagno";
			LM.objectBehaviours[banco06ID].DeactivateAllMyClickables();
			playerSTATE = "ANIMPIPI";
			maestraNonPuoSgridare = true;
			LM.playerBehaviour.PlayAnim("SCAPPA-Bagno", false);
			EvilAudioManager.Self.PlaySFX("eroescappapipi", "sfx", 1.0f, 0.1f);
			LM.inputEnabled = false;
			
			LM.AddScore(10, CatalogManager.Self["NECIMP"], LM.player.transform.position);
			
			// After a delay the player walks to the class exit, tagged ONUSCITO, which _2U waits
			// for.
			Easing.easeFloat(0, 10, 4, EasingType.Linear).setOnEasingComplete(() =>
			{
				LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#EXITCLASSE"), "ONUSCITO", true, false);
			});
			
			// Called before the delayed walk starts, so _2U is already polling when ONUSCITO
			// arrives.
			NextState();
		}
		
		
		// The normal end of a drink, handled by the animation tag.
		if(LM.playerBehaviour.onAnimFinished == "FINITODIBERE")
		{
			bevendo = false;
			LM.playerBehaviour.ResetAnimFinishedStatus();
			LM.playerBehaviour.PlayAnimIdle();
		}
	}
	
	/// <summary>
	/// Sends the player back to the desk entry, tagged SGRIDATOARRIVATO, which _1U handles.
	/// </summary>
	public void PlayerRitornaAlPosto()
	{
		Debug.Log("PLAYER RITORNA AL POSTO!");
		LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#ACESSOALBANCO"), "SGRIDATOARRIVATO", true, false);
		playerSTATE = "SGRIDATOTORNA";
	}
	
	/// <summary>
	/// Seats the player by hiding them at x = -100 and showing the desk's seated animation; the
	/// camera frames the whole class.
	/// </summary>
	public void PlayerSiediti()
	{
		Debug.Log ("PLAYER SIEDITI");
		
		CameraMan.S.SetTargetToFollow(LM.GetPlaceholderTransform("#INQUADRATUTTISEDUTI"));
		LM.player.transform.position = new Vector3(-100.0f, 0.0f, 0.0f);
		LM.objectBehaviours[banco06ID].PlayAnimAndStop("seduto");
		playerSTATE = "SEDUTO";
	}
	
	/// <summary>
	/// Starts a scolding: input and GUI input go off until the player is back in place, the seated
	/// teacher plays an animation tagged FINESGRIDATA, and one of two sounds is picked at random.
	/// </summary>
	public void MaestraSgrida(string _infos)
	{
		Debug.Log("MAESTRA SGRIDA: " + _infos);
		
		LM.inputEnabled = false;
		LM.inputEnabledGUI = false;
		
		LM.characterBehaviours[maestraSedutaID].PlayAnim("RICHIAMO-Seduta", 1, "FINESGRIDATA");
		
		string maestraSfx = string.Empty;
		// Random.Range with ints excludes the upper bound, so this yields 0 or 1, about even odds.
		if(UnityEngine.Random.Range(0, 2) == 0)
			maestraSfx = "maestra1";
		else
			maestraSfx = "maestra2";
		
		EvilAudioManager.Self.PlaySFX(maestraSfx, "sfx", 1.0f, 0.1f);
		
		// Leaving SPIEGA stops _1U from scolding again on each frame while this one plays.
		maestraSTATE = "SGRIDASEDUTA";
		
		CameraMan.S.smoothFollowTime = 0.5f;
		CameraMan.S.SetTargetToFollow(LM.GetPlaceholderTransform("#INQUADRATUTTISEDUTI"));
		
		LM.AddScore(0, CatalogManager.Self["BECCATO"], LM.GetPlaceholderPos("#MAESTRASEDUTA"));
	}
	
	/// <summary>
	/// Waits for the class exit walk to finish, then hides the walking teacher and moves to phase
	/// 3; the ONUSCITO tag is left for _3U to clear.
	/// </summary>
	public void _2U()
	{
		if(LM.playerBehaviour.onWalkFinished == "ONUSCITO")
		{
			LM.characterBehaviours[maestraCharacterID].DeactivateAndHide();
			NextState();
		}
	}
	
	/// <summary>
	/// Bathroom phase: one-time setup, the caretaker's sweeping sounds, door and toilet walks, the
	/// bottle fall, and the two lever turns that lead to phase 4.
	/// </summary>
	public void _3U()
	{
		if(spazza)
		{
			// Plays the sweep sound from the caretaker's movie clip frame rather than from a
			// timer.
			int spazzafrm = LM.charactersMCB[bidelloID].movieClip.getCurrentFrame();
			
			// Two frame windows, 915 to 919 and 924 to 929, each play the sound once; frames 922
			// and 932 re-arm the flag for the next window.
			if(spazzafrm >= 915 && spazzafrm < 920 && !spazzasuonato)
			{
				spazzasuonato = true;
				EvilAudioManager.Self.PlaySFX("spazza", "sfx", 1.0f, 0.2f);
			}
			
			if(spazzafrm >= 924 && spazzafrm < 930 && !spazzasuonato)
			{
				spazzasuonato = true;
				EvilAudioManager.Self.PlaySFX("spazza", "sfx", 1.0f, 0.2f);
			}
			
			if(spazzafrm == 922 || spazzafrm == 932)
			{
				spazzasuonato = false;
			}
		}
			
		
		// One-time setup on the first phase-3 frame.
		if(stateInitialized == false)
		{
			
			// questa è la cosa più importante!
			LM.playerBehaviour.ResetWalkFinishedStatus();
			
			// SCUOLA02 becomes active with the player at #ENTERBAGNO, and input comes back after
			// the walk out of class.
			LM.ActivateLevel("SCUOLA02", LM.GetPlaceholderPos("#ENTERBAGNO"), false);
			spazza = true;
			playerSTATE = string.Empty;
			CameraMan.S.SetTargetToFollow(LM.player.transform, playerCameraOffset);
			LM.inputEnabled = true;
			stateInitialized = true;
			
			latoPorta = string.Empty;
			// -1 means no door has been opened yet.
			portaID = -1;
			
			fattaPipi = 0;
			fattaPupu = 0;
			
			LM.playerBehaviour.currentIdleAnim = "SCAPPA-Bagno";
			LM.playerBehaviour.PlayAnimIdle();
			
		}
		
		// The door tags are ARRIVATOPORTASX and ARRIVATOPORTADX; the side is read from the tag, so
		// "ARRIVATOPORTASX" gives latoPorta "SX" and the left door's handle.
		if(LM.playerBehaviour.onWalkFinished.Contains("ARRIVATOPORTA"))
		{
			latoPorta = LM.playerBehaviour.onWalkFinished.Contains("SX") ? "SX" : "DX";
			portaID = LM.playerBehaviour.onWalkFinished.Contains("SX") ? portaSX : portaDX;
			
			LM.playerBehaviour.ResetWalkFinishedStatus();
			LM.objectBehaviours[portaID].PlayAnimAndStop("APERTA");	
			EvilAudioManager.Self.PlaySFX("door_open", "sfx", 1.0f, 0.1f);
			
			// After the bottle has fallen, the left door stays open and unlocks the lever instead
			// of leading to the toilet; input comes back so the lever can be clicked.
			if(bottiglioneCaduto && latoPorta == "SX")
			{
				LM.objectBehaviours[portaID].DeactivateAllMyClickables();
				LM.objectBehaviours[levaID].ActivateAllMyClickables();
				LM.inputEnabled = true;
			}
			else
				LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#PIPI" + latoPorta), "ARRIVATOPIPI" + latoPorta, true, false);		
		}
		
		// The walk tag includes the side, for example "ARRIVATOPIPISX"; the door closes, then left
		// plays AnimazionePipi and right plays AnimazionePupu.
		if(LM.playerBehaviour.onWalkFinished == "ARRIVATOPIPI" + latoPorta)
		{
			LM.playerBehaviour.ResetWalkFinishedStatus();
			LM.objectBehaviours[portaID].PlayAnimAndStop("CHIUSA");
			EvilAudioManager.Self.PlaySFX("door_closed", "sfx", 1.0f, 0.1f);
			
			if(latoPorta == "SX")
				AnimazionePipi();
			else
				AnimazionePupu();
		}
		
		// The common end of both toilet sequences: close the door and give input back.
		if(LM.playerBehaviour.onWalkFinished == "USCITODALBAGNO")
		{
			LM.playerBehaviour.ResetWalkFinishedStatus();
			LM.objectBehaviours[portaID].PlayAnimAndStop("CHIUSA");	
			EvilAudioManager.Self.PlaySFX("door_closed", "sfx", 1.0f, 0.1f);
			LM.inputEnabled = true;
		}
		
		// After the bottle sequence animation ends, the caretaker plays an animation tagged
		// BARRALANCIATA, then switches to another idle.
		if(LM.objectBehaviours[sequenzaBottiglioneID].onAnimFinished == "BOTTIGLIONECADUTO")
		{
			EvilAudioManager.Self.PlaySFX("boombottiglia", "sfx", 1.0f, 0.1f);
			LM.objectBehaviours[sequenzaBottiglioneID].ResetAnimFinishedStatus();
			LM.characterBehaviours[bidelloID].PlayAnim("STACCA_BARRA-Scuola", 1, "BARRALANCIATA");
			
			EvilAudioManager.Self.PlaySFX("bidelloStrappaBarra", "sfx", 1.0f, 0.0f);
		}
		
		if(LM.characterBehaviours[bidelloID].onAnimFinished == "BARRALANCIATA")
		{
			LM.characterBehaviours[bidelloID].ResetAnimFinishedStatus();
			LM.characterBehaviours[bidelloID].PlayAnim("IDLE-DopoIncazzatura");
			
		}
		
		// At the lever, the reach-middle animation plays, tagged GIRATALEVA.
		if(LM.playerBehaviour.onWalkFinished == "ALLALEVA")
		{
			LM.playerBehaviour.ResetWalkFinishedStatus();
			LM.playerBehaviour.PlayAnim("BRING-Middle", 1, "GIRATALEVA");
		}
		
		// Each lever turn flips levaAperta: the first opens it and starts the water, and the
		// second closes it and starts the caretaker's collapse.
		if(LM.playerBehaviour.onAnimFinished == "GIRATALEVA")
		{
			LM.playerBehaviour.ResetAnimFinishedStatus();
			
			if(!levaAperta)
			{	
				LM.objectBehaviours[levaID].PlayAnimAndStop("APERTA");
				EvilAudioManager.Self.PlaySFX("maniglia", "sfx", 1.0f, 0.1f);
				
				spazza = false;
				LM.characterBehaviours[bidelloID].PlayAnim("SPRUZZO-Doccia");
				
				EvilAudioManager.Self.PlaySFX("bidelloSorpreso", "sfx", 1.0f, 0.0f);
				
				// Two delayed sounds; the waterfall call passes true as its last argument and is
				// stopped by name on the second turn.
				Easing.easeFloat(0, 10, 1.5f, EasingType.Linear).setOnEasingComplete(() => 
				{ 
					EvilAudioManager.Self.PlaySFX("waterfall", "sfx", 1.0f, 0.0f, 0, true);
				});
				
				Easing.easeFloat(0, 10, 2.5f, EasingType.Linear).setOnEasingComplete(() => 
				{ 
					EvilAudioManager.Self.PlaySFX("bidelloAcqua", "sfx", 1.0f, 0.0f);
				});
				
				LM.inputEnabled = true;
				
				levaAperta = true;
				
				LM.AddScore(10, CatalogManager.Self["IDRAULICO"], LM.player.transform.position);
				
			}
			else
			{
				// The lever's clickables go off here, so it cannot be turned a third time.
				LM.objectBehaviours[levaID].DeactivateAllMyClickables();
				
				levaAperta = false;
				LM.objectBehaviours[levaID].PlayAnimAndStop("CHIUSA");
				EvilAudioManager.Self.PlaySFX("maniglia", "sfx", 1.0f, 0.1f);
				
				EvilAudioManager.Self.StopSfx("waterfall");
				
				LM.characterBehaviours[bidelloID].PlayAnim("INFARTO");				
				EvilAudioManager.Self.PlaySFX("bidelloInfarto", "sfx", 1.0f, 0.0f);
				
				CameraMan.S.smoothFollowTime = 0.5f;
				CameraMan.S.SetTargetToFollow(LM.GetPlaceholderTransform("#CAMERAINFARTO"));
				
				// After a delay, scenaPrecedente is set and the scene moves to phase 4.
				Easing.easeFloat(0, 10, 4, EasingType.Linear).setOnEasingComplete(() => 
				{ 	
					LM.scenaPrecedente = "03";
					NextState();
				});
			}
		}
	}
	
	/// <summary>
	/// Rescue hand-off: once, walk the player to the rescue marker and start LevelMan's rescue
	/// scene, then poll prontoAlMassaggio.
	/// </summary>
	public void _4U()
	{
		if(exiting)
			return;
		
		// done limits this block to one run; NextState cleared it on entry to phase 4.
		if(!done)
		{
			done = true;
				
			LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#PLAYERPOSINFARTO"), true, false);
			LM.StartScenettaSalvataggio(-1);
		}
		
		// exiting stops a second unload and state change, since update keeps calling this until
		// the state manager switches.
		if(LM.prontoAlMassaggio)
		{
			exiting = true;
			LM.UnloadALL();
			goToState("MASSAGGIO");
		}
	}
	
	/// <summary>
	/// Counts the visit and, after a delay, reopens the door and walks the player out, tagged
	/// USCITODALBAGNO.
	/// </summary>
	public void AnimazionePipi()
	{
		EvilAudioManager.Self.PlaySFX("PEE", "sfx", 1.0f, 0.0f);
		fattaPipi++;
		Easing.easeFloat(0, 10, 4, EasingType.Linear).setOnEasingComplete(() => 
		{ 
			LM.objectBehaviours[portaID].PlayAnimAndStop("APERTA");
			EvilAudioManager.Self.PlaySFX("door_open", "sfx", 1.0f, 0.1f);
			LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#USCITODALBAGNO"), "USCITODALBAGNO", true, false);
			
			LM.AddScore(5, CatalogManager.Self["LEGGEREZZA"], LM.player.transform.position);
		});
	}
	
	/// <summary>
	/// Each visit shakes the camera and slides the bottle along x toward a marker; the third visit
	/// makes it fall.
	/// </summary>
	public void AnimazionePupu()
	{
		EvilAudioManager.Self.PlaySFX("EARTHQUAKE", "sfx", 1.0f, 0.0f);
		fattaPupu++;
		
		CameraMan.S.SetTargetToFollow(LM.objectsObjs[bottiglioneID].transform);
		Vector3 off = new Vector3(0,0,0);
		float startBottX = LM.objectsObjs[bottiglioneID].transform.position.x;
		float targetBottX = 0;
		float bottX = startBottX;
		
		bool cadeBottiglia = false;
		
		// Visit 1 targets #BOTTIGLIONE2's x, and visits 2 and 3 target #BOTTIGLIONE3's x; for
		// later visits targetBottX stays 0.
		if(fattaPupu == 1)
			targetBottX = LM.GetPlaceholderPos("#BOTTIGLIONE2").x;
		
		if(fattaPupu == 2)
			targetBottX = LM.GetPlaceholderPos("#BOTTIGLIONE3").x;
		
		// The third visit also resets the player's idle from SCAPPA-Bagno to IDLE.
		if(fattaPupu == 3)
		{
			targetBottX = LM.GetPlaceholderPos("#BOTTIGLIONE3").x;
			cadeBottiglia = true;
			LM.playerBehaviour.currentIdleAnim = "IDLE";
		}
		
		// Timeline: a delay, then a shake and slide as the easing goes from 0 to 10, then the
		// optional fall, then a delay, then the door opens and the player walks out.
		Easing.easeFloat(0, 10, 2, EasingType.Linear).setOnEasingComplete(() => 
		{ 	
			Easing.easeFloat(0, 10, 2, EasingType.Linear).setOnEasingProgressFloat(delegate(Easing es, float val) 
			{ 	
				// The offset is sin(time * val * 2) * 5 - 2, so x swings between -7 and 3, and
				// faster as val rises.
				float shakeMe = Mathf.Sin(Time.realtimeSinceStartup*val*2.0f)*5.0f;
				off = new Vector3(shakeMe -2, 0, 0);
				
				// val / 10 maps the 0..10 easing to a 0..1 lerp fraction; at val 5 the bottle is
				// halfway from startBottX to the target.
				bottX = Mathf.Lerp(startBottX, targetBottX, val/10f);
				LM.objectsObjs[bottiglioneID].transform.position = new Vector3(bottX, LM.objectsObjs[bottiglioneID].transform.position.y, LM.objectsObjs[bottiglioneID].transform.position.z);
				CameraMan.S.SetTargetToFollow(LM.objectsObjs[bottiglioneID].transform, off);
			})
			
			.setOnEasingComplete(() => 
			{ 
				// The fall swaps the static bottle for the sequence object at its marker; the
				// BOTTIGLIONECADUTO tag is handled in _3U.
				if(cadeBottiglia)
				{
					LM.objectBehaviours[bottiglioneID].DeactivateAndHide();
					LM.objectsObjs[sequenzaBottiglioneID].transform.position = LM.GetPlaceholderPos("#SEQUENZABOTTIGLIONE");
					LM.objectBehaviours[sequenzaBottiglioneID].PlayAnim("SEQUENZA-Bottiglione", 1, "BOTTIGLIONECADUTO");
					bottiglioneCaduto = true;
					
					LM.AddScore(20, CatalogManager.Self["TERREMOTO"], LM.player.transform.position);
				}
				
				// Camera, door and exit walk run here, whether or not the bottle fell.
				Easing.easeFloat(0, 10, 1, EasingType.Linear).setOnEasingComplete(() => 
				{	
					LM.AddScore(10, CatalogManager.Self["LEGGEREZZA"], LM.player.transform.position);
					CameraMan.S.SetTargetToFollow(LM.player.transform, playerCameraOffset);
					LM.objectBehaviours[portaID].PlayAnimAndStop("APERTA");
					EvilAudioManager.Self.PlaySFX("door_open", "sfx", 1.0f, 0.1f);
					LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#USCITODALBAGNO"), "USCITODALBAGNO", true, false);
				});
			});
		});
	}
	
	public override void resetState() {}
	public override void onStateExit() {}
	public override void onStateAdded() {}
	
	/// <summary>
	/// Forwards a state name to the owning state manager.
	/// </summary>
	public void goToState(string stateName) {
		myManager.changeToState(stateName);
	}
	
	public void handleControls() {
	}
}
