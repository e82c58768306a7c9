/*
 * Plays a scripted scene on the level "CAMPETTO" as one state of a state machine. onStateEnter
 * builds the level, characters and objects, then update runs one stage method per frame by the
 * integer state, from 1 to 7. Each stage polls flags, walk and animation completion labels and
 * animation frame numbers, and most of them hand later steps to Easing callbacks, which call
 * NextState to move on. The shared done flag lets a stage's setup block run once, and NextState
 * clears it for the next stage. Clicks are turned into flags in update and mostly consumed by
 * stage 6; the scene leaves for "MASSAGGIO" from stage 7, or for "MainMenu" whenever LM.backToMenu
 * is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class State_Game_SCENA1 : State
{	
	/// <summary>
	/// Current stage; update's switch runs _1U to _7U for values 1 to 7 and no stage method for any
	/// other value.
	/// </summary>
	public int 	state;
	/// <summary>
	/// Seconds spent in stage 1; once it exceeds timeBeforePallonata (5, set on enter), stage 2
	/// starts.
	/// </summary>
	public float elapsedPallonata = 0;
	public float timeBeforePallonata;
	
	// RIDICULUS GAME OBJECTS
	
	public int ragazzinaID;
	/// <summary>
	/// The character IDs are the values returned by LM.AddCharacter and index characterBehaviours,
	/// charactersObjs and charactersMCB; the object IDs come from LM.AddObject and index
	/// objectsObjs and objectBehaviours.
	/// </summary>
	public int ficoID;
	public int maestraID;
   	public int nerdID;
   	public int canePortiereID;
   	public int arbitroID;
   	public int bidelloID;
   	public int calciatoreID;
   	public int pallaPallonataID;
   	public int denteID;
	public int patatinaID;
	public int traveID;
	public int barraPiegataID;
	public PathScript patatinaPathScript;
	/// <summary>
	/// Built in stage 3 from the path on the "#SPLINEPATATINA" placeholder and sampled every frame
	/// of stage 4.
	/// </summary>
	public CRSpline splinePatatina;
   	/// <summary>
   	/// Spline parameter for the thrown chip, kept between 0 and 1 by stage 4.
   	/// </summary>
   	public float patapos = 0;
   	public Vector3 bidelloIncazPos;
   	public Vector3 rigaCampo;
   	public Vector3 calcioPlayer;
   	public Vector3 calcioArbitro;
   	/// <summary>
   	/// While true, the referee scene in stage 6 cannot start again; the end of the plain kick
   	/// clears it, so crossing the line again replays the scene.
   	/// </summary>
   	public bool scenettaCalcio = false;

	/// <summary>
	/// One-shot guard for a stage's setup block; NextState clears it.
	/// </summary>
	public bool done = false;
	/// <summary>
	/// Makes the stage 4 camera and janitor trigger fire only once; stage 3 clears it before moving
	/// on.
	/// </summary>
	public bool zoomSet = false;
	/// <summary>
	/// Set by the click handler in update and consumed by stage 6, which starts the walk to the
	/// janitor.
	/// </summary>
	public bool culoToccato = false;
	public LevelMan LM;
	/// <summary>
	/// Set by the click handler in any stage but only acted on in stage 6.
	/// </summary>
	public bool   barraPiegataToccata = false;
	/// <summary>
	/// Stops _7U from unloading and changing state a second time.
	/// </summary>
	public bool exiting = false;
	/// <summary>
	/// One-frame trigger: stage 6 starts the bar's flight easing and clears it in the same frame.
	/// </summary>
	public bool barraInVolo = false;
	/// <summary>
	/// True while stage 6 watches the janitor's clip for frame 360.
	/// </summary>
	public bool animStaccaBarra = false;
	/// <summary>
	/// Tells stage 6 which kick animation to watch: frame 196 for the plain kick, frame 282 for the
	/// kick with the bar.
	/// </summary>
	public bool arbitroInCalcio = false;
	public bool arbitroInCalcioBarra = false;
	
	/// <summary>
	/// Set when the throw animation starts in stage 3; stage 3 then polls the player's clip frame.
	/// </summary>
	public bool patatinaLanciata = false;
	
	bool sfxincazzo = false;
	
    public State_Game_SCENA1() 
	{
	}
	
	public override void onStateEnter()
	{
		// The "#LevelMan" prefab is loaded from Resources and instantiated at the origin; after
		// Initialize, LM is read again from LevelMan.S, so everything later uses that static
		// instance.
		GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("#LevelMan"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
		LM = obj.GetComponent<LevelMan>();
		
		LM.Initialize();
		
		EvilCameraManager.Self.FadeIn(1, EasingType.Linear);
		
		LM = LevelMan.S;
		LM.backToMenu = false;
		
		LM.LoadAndInstantiatePlayer();
		// The level is loaded and activated with the player placed at its "#START" placeholder.
		LM.LoadAndAddLevel ("CAMPETTO", true, true);
		LM.ActivateLevel ("CAMPETTO", LM.GetPlaceholderTransform ("#START").position, true);
		
		timeBeforePallonata = 5;
		
		EvilLogger.log ("Entering 'State_Game_Campetto_Intro' State");
		
		// ATTIVA I PERSONAGGI
		
		ragazzinaID = LM.AddCharacter("character_RAGAZZINA" , new Vector3(11.80f, -3.71f, 0), false);
		
		LM.characterBehaviours[ragazzinaID].PlayAnim ("IDLE-Campo");
		
		ficoID = LM.AddCharacter ("character_FICO", new Vector3(9.00f, -3.65f, 0), false);
		
		LM.characterBehaviours[ficoID].PlayAnim ("IDLE-Campo");
		
		maestraID = LM.AddCharacter ("character_MAESTRA", new Vector3(1.55f, -5.30f, 0), false);
		
		LM.characterBehaviours[maestraID].PlayAnim ("IDLE-Campo");
		
 		nerdID = LM.AddCharacter ("character_NERD", new Vector3(4, -5.26f, 0), false);
 		
 		LM.characterBehaviours[nerdID].PlayAnim ("IDLE-Campo");
		
		// The nerd's chip clickable stays off until the end of stage 2 turns it back on.
		LM.characterBehaviours[nerdID].DeactivateClickable("C_PATATINE");
 		
 		canePortiereID = LM.AddCharacter ("character_CANEPORTIERE", new Vector3(0, -12.7f, 0), false);
 		
 		LM.characterBehaviours[canePortiereID].PlayAnim ("IDLE-Campo");
 		
 		arbitroID = LM.AddCharacter ("character_ARBITRO", new Vector3(9.00f, -17, 0), true);
 		
 		LM.characterBehaviours[arbitroID].PlayAnim ("IDLE-Campo");
		
		bidelloID = LM.AddCharacter ("character_BIDELLO", new Vector3(-7.17f, -5.99f, 0), true);
		
		LM.characterBehaviours[bidelloID].PlayAnim ("IDLE-Campo");
		
		// The janitor's clickable stays off until stage 5 activates it.
		LevelMan.S.characterBehaviours[bidelloID].DeactivateClickable("C_CULOBIDELLO");
		
		calciatoreID = LM.AddCharacter ("character_CALCIATORE", new Vector3(19f, -24f, 0), false);
		
		LM.characterBehaviours[calciatoreID].PlayAnim ("WALK");
		
		// OGGETTI
		
		pallaPallonataID = LM.AddObject ("object_BALL", new Vector3(-20, -60, -20));
		
		denteID = LM.AddObject ("object_DENTE", new Vector3(-20, -60, -20));
		
		traveID = LM.AddObject ("object_TRAVE", LM.GetPlaceholderTransform("#TRAVE").position);
		patatinaID = LM.AddObject ("object_PATATINA", new Vector3(-20,-20,-20));
		
		barraPiegataID = LM.AddObject ("object_BARRAPIEGATA", new Vector3(-100,0,0));
		
		LM.playerBehaviour.SetWalkNormal();
		
		// These resets let each entry into this state start from stage 1 with cleared click and
		// scene flags.
		culoToccato 		= false;
		barraPiegataToccata = false;
		scenettaCalcio		= false;
		exiting				= false;
		
		state = 1;
		
		done 		= false;
		sfxincazzo	= false;
		
		elapsedPallonata = 0;
		patapos = 0;

		LM.ShowScore();
		
		CameraMan.S.SetCameraSize(7);
		
		LM.inputEnabled = true;
		LM.inputEnabledGUI = true;
		
		// AUDIO
		EvilAudioManager.Self.SetMusicFadeTime(2f);
		EvilAudioManager.Self.PlayMusic("GameMusic", true);
		// Looping ambience; stage 7 stops it by the same name.
		EvilAudioManager.Self.PlaySFX("PartitaAperto", "sfx", 1f, 0.1f, 0f, true);

	}
	
	public override void update()
	{		
		// The menu check comes first and returns, so nothing below touches LM after it has been
		// destroyed.
		if(LM.backToMenu)
		{
			LM.UnloadALL();
			
			MonoBehaviour.Destroy(LM.gameObject);
			
			goToState("MainMenu");
			return;
		}
		
		// While paused, neither the stage methods nor click handling run, so pending clicks wait
		// in LM.
		if(LM.pause)
			return;	
		
		switch(state)
		{
			case 1:	_1U();	break;
			case 2:	_2U();	break;
			case 3:	_3U();	break;
			case 4:	_4U();	break;
			case 5:	_5U();	break;
			case 6:	_6U();	break;
			case 7:	_7U();	break;
		}

		
		// HANDLE CLICKABLES
		
		if(LM.clicked)
		{
			// Clearing the flag means each click batch is handled once.
			LM.clicked = false;
			
			bool isSomething = false;
			
			// Names are matched by case-insensitive substring; a name containing both words only
			// counts as the "CULO" click because of the else-if, and each bent-bar click adds 10
			// points.
			foreach(string s in LM.clickablesClicked)
			{
				if(s.ToUpper().Contains("CULO") == true)
				{
					
					culoToccato = true;
					isSomething = true;
				}	
				else if (s.ToUpper().Contains("BARRAPIEGATA") == true)
				{	
					barraPiegataToccata = true;
					isSomething = true;
					
					// DAI PUNTEGGIO
					
					LM.AddScore(10, CatalogManager.Self["RECUPERABARRACAMPETTO"], LM.GetPlaceholderPos("#ATTERRAGGIOBARRA"));
				}
			}

			// The stage method has already run this frame, so stage 3 sees a new entry before this
			// clear removes it.
			LM.clickablesClicked.Clear();

			

			// SE ECCEZIONI DI CLICK, ANDIAMO A DOVE IL PLAYER POTREBBE ANDARE
			
			if(LM.playerBehaviour != null)
			{
				if(LM.inputEnabled == true)
				{
					// A click that hit neither recognised clickable sends the player along a path
					// toward the mouse position, but only while input is enabled.
					if(isSomething == false)
					{
						LM.playerBehaviour.FindPathScreenSpace(Input.mousePosition, false, true);
					}
				}
			}
		}
	}
	public void NextState()
	{
		// Clearing done lets the next stage's one-shot block run on its first frame.
		done = false;
		int aux = state;
		state++;
		Debug.Log ("STATE CHANGE: " + aux + " TO " + state);
	}
	
	public void _1U()
	{
		// For example, at 60 frames per second, 5 seconds pass after about 300 frames.
		elapsedPallonata += Time.deltaTime;
		
		if(elapsedPallonata > timeBeforePallonata)
		{
			NextState();
		}
	}
	public void _2U()
	{
		// The whole ball-and-tooth chain is scheduled in one frame; later frames do nothing until
		// the last callback calls NextState.
		if(done == false)
		{	
			Transform balla = LM.objectsObjs[pallaPallonataID].transform;
			Transform dente = LM.objectsObjs[denteID].transform;
			
			Vector3 start   = balla.position;
			Transform end   = LM.GetPlaceholderTransform("#PALLONATACAMERATARGET");
			
			Transform denteend   = LM.GetPlaceholderTransform("#DENTE");
			
			CameraMan.S.SetTargetToFollow(balla, new Vector3(0,0,0));
			// Camera smoothing is zeroed while the ball flies and raised again on impact.
			CameraMan.S.smoothZoomTime   = 0;
			CameraMan.S.smoothFollowTime = 0;
			
			EvilAudioManager.Self.PlaySFX("PallonataKick", "sfx", 1f, 0f, 0f, false);
			Easing.easeVector3(start, end.position, 1f, EasingType.Linear).setOnEasingProgressVector3(delegate(Easing es, Vector3 val)
			{
				balla.position = val;
			}).setOnEasingComplete(delegate()
			{
				EvilAudioManager.Self.PlaySFX("CrashDenti", "sfx", 1f, 0f, 0f, false);
				
				LM.AddScore(2, CatalogManager.Self["RECUPERA_IL_DENTE"], end.position);
				
				LM.characterBehaviours[ficoID].PlayAnim("SBALLONATA");
				
				
				CameraMan.S.smoothZoomTime   = 0.3f;
				CameraMan.S.smoothFollowTime = 0.5f;
					
				CameraMan.S.SetZoom(0.5f);
				CameraMan.S.SetTargetToFollow(end);
				
				// The ball keeps falling for 4 seconds toward a far-off point while the tooth
				// easing runs at the same time.
				Easing.easeVector3(end.position, new Vector3(0,-50,-20),   4f, EasingType.InCubic).
					setOnEasingProgressVector3(delegate(Easing es, Vector3 val)
					{
						balla.position = val;
						
						// Spins about z by 100 degrees times the frame time on each progress step.
						balla.Rotate(new Vector3(0,0,100)*Time.deltaTime);
				});
				
				
				// The tooth appears where the ball hit, and the camera switches to it in the same
				// callback.
				LM.objectsObjs[denteID].transform.position = end.position;
				LM.objectBehaviours[denteID].PlayAnim("DENTE");
				
				CameraMan.S.SetTargetToFollow(dente);
				CameraMan.S.smoothFollowTime = 0.3f;
				
				Easing.easeVector3(end.position, denteend.position, 3f, EasingType.InCubic).
					setOnEasingProgressVector3(delegate(Easing es, Vector3 val)
					{
						dente.position = val;
						
						dente.Rotate(new Vector3(0,0,100)*Time.deltaTime);
				}).setOnEasingComplete(delegate()
				{
					// An ease from 0 to 1 is used only as a 3-second delay before the camera
					// returns to the player.
					Easing.easeFloat(0, 1, 3f, EasingType.Linear).
						setOnEasingComplete(delegate()
						{
							CameraMan.S.smoothZoomTime   = 1;
							CameraMan.S.smoothFollowTime = 0.5f;
							
							CameraMan.S.SetZoom(1);
							CameraMan.S.SetTargetToFollow(LM.player.transform);
						
							LM.characterBehaviours[nerdID].ActivateClickable("C_PATATINE");
							//do next state
							NextState();
						}
					);
				});
			});

			// Set straight after scheduling, so the chain is not started again next frame.
			done = true;
		}
	}
	public void _3U()
	{	
		if(LM.clickablesClicked.Count > 0)
		{
			// Matched by exact string, unlike the case-insensitive matching in update.
			if(LM.clickablesClicked.Contains("c_Patatine"))
			{
				Transform raccoltaPatatine = LM.placeholders ["#RACCPATATINA"];
				
				// BLOCK INPUT
				LM.inputEnabled = false;
				LM.characterBehaviours[nerdID].DeactivateClickable("C_PATATINE");
				
				// CLEAR THIS INPUT FROM LIST
				LM.clickablesClicked.Remove("c_Patatine");
				
				// RESET WALK STATUS
				LM.playerBehaviour.ResetWalkFinishedStatus();
				
				LM.playerBehaviour.FindPathWorldSpace(raccoltaPatatine.position, "ARRIVATOAPATATINE", true, false);
				
				LM.AddScore(10, CatalogManager.Self["CLICK_PATATINE"], raccoltaPatatine.position);
				
				Debug.Log("CLICK PATATINE, vado a: " + raccoltaPatatine.position);
			}

		}
		
		
		// The label is reset at once so that the throw starts only once per arrival.
		if(LM.playerBehaviour.onWalkFinished == "ARRIVATOAPATATINE")
		{
			LM.playerBehaviour.ResetWalkFinishedStatus();
		
			LM.playerBehaviour.PlayAnim("LANCIO-Patatina", 1, "PATATINALANCIATA");
			
			patatinaLanciata = true;

			LM.characterBehaviours[bidelloID].PlayAnimAndStop("IDLE-Campo");
			
			patatinaPathScript = LM.placeholders["#SPLINEPATATINA"].GetComponent<PathScript>();

			splinePatatina = LM.PathToSpline(patatinaPathScript.path);
		}
		
		if(patatinaLanciata == true)
		{
			// When the player's clip reaches frame 625, the throw sound plays, the camera follows
			// the chip offset 5 units in x, and stage 4 begins.
			if(LM.playerBehaviour.myMCB.movieClip.getCurrentFrame() >= 625)
			{
				EvilAudioManager.Self.PlaySFX("eroeLancioPatatina", "sfx", 1f, 0f, 0f, false);
				
				patatinaLanciata = false;
				
				// chiudi la camera
				
				CameraMan.S.smoothZoomTime   = 1;
				CameraMan.S.smoothFollowTime = 0.5f;
				
				CameraMan.S.SetZoom(0.8f);
				CameraMan.S.SetTargetToFollow(LM.objectsObjs[patatinaID].transform,new Vector3(5,0,0));
				
				zoomSet = false;
				
				NextState();
			}
		}
	}
	
	public void _4U()
	{
		// The chip is placed on the spline before patapos advances, so the first frame shows the
		// start of the path.
		LM.objectsObjs [patatinaID].transform.position = splinePatatina.Interp(patapos);
		
		// At 0.3 per second the path takes about 3.3 s; for example, 0.8 is passed after about 2.7
		// s, and the clamp then holds the chip at the end.
		patapos += Time.smoothDeltaTime*0.3f;
		
		patapos = Mathf.Clamp(patapos,0,1);
		
		// Fires once on passing 0.8: growl, zoom to the janitor's camera target, his angry
		// animation, and after 3 seconds the move to stage 5.
		if(patapos > 0.8f && zoomSet == false)
		{
			EvilAudioManager.Self.PlaySFX("bidelloRinghio", "sfx", 1f, 0.1f, 0f, false);
				
			CameraMan.S.smoothZoomTime   = 2.0f;
			CameraMan.S.smoothFollowTime = 0.5f;
			
			CameraMan.S.SetZoom(0.3f);
			
			Transform ts = LM.GetPlaceholderTransform("#BIDELLOPATACAMERATARGET");
			
			CameraMan.S.SetTargetToFollow(ts);
				
			LM.characterBehaviours[bidelloID].PlayAnimAndStop("INCAZZO-ConFamiglia01");
				
			Easing.easeFloat(0,10,3.0f,EasingType.Linear).setOnEasingComplete(delegate 
			{ 
				done = false;
		
				NextState(); 
			});

			zoomSet = true;
		}
	}
	
	public void _5U()
	{	
		if(!done)
		{		
			// The walk is only issued once the janitor's behaviour reports initialized; until then
			// this block is retried every frame.
			if(LM.characterBehaviours[bidelloID].initialized == true)
			{
				CameraMan.S.smoothZoomTime   = 0.5f;
				CameraMan.S.smoothFollowTime = 0.5f;
					
				CameraMan.S.SetZoom(1.0f);
					
				CameraMan.S.SetTargetToFollow(LM.characterBehaviours[bidelloID].transform);
					
				bidelloIncazPos = LM.GetPlaceholderTransform("#BIDELLOINCAZ1").position;
								
				LM.characterBehaviours[bidelloID].FindPathWorldSpace(bidelloIncazPos, "ARRIVATO");
				
				done = true;
			}
		}
		
		// On arrival, the janitor, teacher and nerd switch to angry animations and the janitor's
		// clickable turns on for stage 6.
		if(LM.characterBehaviours[bidelloID].onWalkFinished == "ARRIVATO")
		{
			LM.characterBehaviours[bidelloID].ResetWalkFinishedStatus();
			
			//tutti quanti sincazzati
			
			LM.characterBehaviours[bidelloID].PlayAnim("INCAZZO-ConFamiglia01"); 				   
			
			LM.characterBehaviours[maestraID].PlayAnim("IDLE-CampoIncazzatura");
			
			LM.characterBehaviours[nerdID].PlayAnim   ("IDLE-CampoIncazzatura");
				
			LevelMan.S.characterBehaviours[bidelloID].ActivateClickable("C_CULOBIDELLO");
			
			CameraMan.S.SetTargetToFollow(LM.player.transform);
			
			// done is cleared so stage 6's setup block runs on its first frame.
			done = false;
				
			scenettaCalcio = false;
			
			// The 1.2-second ease is only a delay before the water sound.
			Easing.easeFloat(0, 10, 1.2f,EasingType.Linear).setOnEasingComplete(delegate(){ EvilAudioManager.Self.PlaySFX("bidelloAcqua", "sfx", 1f, 0f, 0f, false); });
			
			NextState();
		}
	}
	
	public void _6U()
	{	
		// Setup reads the line, player and referee positions and gives input back.
		if(!done)
		{
			// FINE MISSIONE BARRA
			
			rigaCampo    = LM.placeholders["#RIGACAMPO" 				 ].position;
			calcioPlayer = LM.placeholders["#POSPLAYERCALCIATO" 		 ].position;
			calcioArbitro= LM.placeholders["#POSARBITROCALCIANTE" ].position;
			
			LM.inputEnabled = true;
			
			done = true;
			
			barraInVolo = false;
			animStaccaBarra = false;
		}
		
		// Crossing below the field line starts the referee scene, which sets scenettaCalcio and so
		// runs once until it is cleared.
		if(LM.player.transform.position.y < rigaCampo.y && !scenettaCalcio)
		{
			Debug.Log("SCENETTA CALCIO START");
			
			scenettaCalcio = true;
			
			float xp = LM.playerBehaviour.transform.position.x;
			
			float xa = LM.charactersObjs[arbitroID].transform.position.x;
			
			LM.playerBehaviour.ForceCollide();
			
			// The two direction arguments are always opposite; with the player at x=5 and the
			// referee at x=2 the player gets 1 and the referee -1.
			LM.playerBehaviour.PlayAnim("IDLE", (xp > xa) ? 1 : -1, false);
				
			CameraMan.S.smoothFollowTime = 0.2f;
			CameraMan.S.smoothZoomTime   = 0.2f;
				
			CameraMan.S.SetZoom(0.5f);
				
			CameraMan.S.SetTargetToFollow(LM.characterBehaviours[arbitroID].transform, new Vector3(0,5,0));
				
			LM.inputEnabled = false;
				
			LM.characterBehaviours[arbitroID].PlayAnim("ESPULSIONE", (xp > xa) ? -1 : 1, "FINECARTELLINO");
				
			EvilAudioManager.Self.PlaySFX("arbitroEspulsione", "sfx", 1f, 0f, 0f, false);
		}
		
		if(scenettaCalcio == true)
		{
			// FINE ESULTANZA
			
			if(LM.characterBehaviours[arbitroID].onAnimFinished == "FINECARTELLINO")
			{
				LM.characterBehaviours[arbitroID].ResetAnimFinishedStatus();
				
				CameraMan.S.smoothFollowTime = 0.5f;
				CameraMan.S.smoothZoomTime   = 0.5f;
				
				CameraMan.S.SetZoom(1f);
				
				CameraMan.S.SetTargetToFollow(LM.playerBehaviour.transform);

				LM.characterBehaviours[arbitroID].FindPathWorldSpace(calcioArbitro,   "ARBITROINPOSIZIONE");
				LM.playerBehaviour.FindPathWorldSpace		    	(calcioPlayer,    "PLAYERINPOSIZIONE", false, false);
			}
			
			// Both walk labels must be set in the same frame; they are then both cleared.
			if(LM.characterBehaviours[arbitroID].onWalkFinished == "ARBITROINPOSIZIONE" && 
			   LM.playerBehaviour.onWalkFinished == "PLAYERINPOSIZIONE")
		   	{
				LM.characterBehaviours[arbitroID].ResetWalkFinishedStatus();
				LM.playerBehaviour.ResetWalkFinishedStatus();
				
				// Carrying the bar leads to the collapse animation and, after 4 seconds, stage 7;
				// without it the player gets 1 point and is kicked.
				if(LM.playerBehaviour.gotBarra)
				{
					// SCENETTA CALCIO BARRA
					
					LM.characterBehaviours[arbitroID].PlayAnim("CALCIO-Infarto", 1);
					
					CameraMan.S.smoothFollowTime = 0.5f;
					
					CameraMan.S.SetTargetToFollow(LM.GetPlaceholderTransform("#CAMERAINFARTO"));
					
					Easing.easeFloat(0,10, 4f, EasingType.Linear).setOnEasingComplete(delegate 
					{ 
						LM.scenaPrecedente = "01";
						NextState();
					});
				}
				else
				{
					LM.AddScore(1, CatalogManager.Self["ESPULSIONE"], calcioArbitro);
					
					LM.characterBehaviours[arbitroID].PlayAnim("CALCIO", 1, "NONE");
				}
				
				// The chosen player animation decides which frame watcher below runs.
				if(LM.playerBehaviour.gotBarra)
				{
					LM.playerBehaviour.PlayAnim("CALCIO-Barra", true);
					
					arbitroInCalcio = false;
					arbitroInCalcioBarra = true;
				}
				else
				{
					LM.playerBehaviour.PlayAnim("CALCIO", true);
					
					arbitroInCalcio = true;
					arbitroInCalcioBarra = false;
				}
			}	
		}
		
		if(arbitroInCalcioBarra == true)
		{
			if(LM.charactersMCB[arbitroID].movieClip.getCurrentFrame() >= 282)
			{
				EvilAudioManager.Self.PlaySFX("sdangCalcio", "sfx", 1f, 0f, 0f, false);
				
				arbitroInCalcioBarra = false;
			}
		}
		
		if(arbitroInCalcio == true)
		{
			// At referee frame 196, the player is lifted 30 units in 1 second with collisions off,
			// then returned to "#START" with statuses, input and camera restored.
			if(LM.charactersMCB[arbitroID].movieClip.getCurrentFrame() >= 196)
			{
				EvilAudioManager.Self.PlaySFX("calcio", "sfx", 1f, 0f, 0f, false);
				
				arbitroInCalcio = false;
				
				LM.playerBehaviour.PlayAnim("CALCIATO", true);
				
				LM.playerBehaviour.detectCollisions = false;
	
				Vector3 p = LM.player.transform.position;
				
				CameraMan.S.SetTargetToFollow(LM.charactersObjs[arbitroID].transform);
				
				// SALITA AL CIELO
				
				Easing.easeVector3(p, p + new Vector3(0, 30, 0), 1f, EasingType.Linear).
				setOnEasingProgressVector3(delegate(Easing es, Vector3 val)
				{
						LM.player.transform.position = val;
					
				}).setOnEasingComplete(delegate ()
				{

						scenettaCalcio = false;
					
						LM.inputEnabled = true;
					
						LM.characterBehaviours[arbitroID].ResetAnimFinishedStatus();
						LM.characterBehaviours[arbitroID].ResetWalkFinishedStatus();
					
						LM.playerBehaviour.ResetAnimFinishedStatus();
						LM.playerBehaviour.ResetWalkFinishedStatus();
					
						LM.player.transform.position = LM.GetPlaceholderTransform("#START").position;
					
						LM.characterBehaviours[arbitroID].FindPathWorldSpace(LM.GetPlaceholderTransform("#POSARBITROIDLE").position, "ARBITROIDLE");
						
						LM.playerBehaviour.detectCollisions = true;
						
						LM.playerBehaviour.PlayAnimIdle();
						
						CameraMan.S.SetTargetToFollow(LM.playerBehaviour.transform);
				});
			}
		}
		
		// ARBITRO TORNA A ROMPERE A CAPOCCIA
		
		if(LM.characterBehaviours[arbitroID].onWalkFinished == "ARBITROIDLE")
		{
			LM.characterBehaviours[arbitroID].ResetWalkFinishedStatus();
			
			LM.characterBehaviours[arbitroID].PlayIdleAnim();
		}
		
		// The touch is taken once: input is off, 10 points are added and the janitor's clickable
		// is turned off.
		if(culoToccato == true)	
		{
			LM.inputEnabled = false;
			
			LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderTransform("#TOCCACULO").position, "ARRIVATOALCULO", false, false);
			
			LM.AddScore(10, CatalogManager.Self["CLICK_CULO"], LM.GetPlaceholderTransform("#BIDELLOINCAZ1").position);
			
			culoToccato = false;
			
			LevelMan.S.characterBehaviours[bidelloID].DeactivateClickable("C_CULOBIDELLO");
		}
		
		if(LM.playerBehaviour.onWalkFinished == "ARRIVATOALCULO")
		{
			LM.playerBehaviour.ResetWalkFinishedStatus();
			
			LM.playerBehaviour.PlayAnim("TOCCATA-CuloBidello", 1, "CULOTOCCATO");
			
			EvilAudioManager.Self.PlaySFX("eroeToccaCulo", "sfx", 1f, 0f, 0f, false);
		}
		
		// After the touch, the janitor gets angry, the player runs to "#SCAPPADOPOCULO", and 2
		// seconds later the janitor walks off to pull the bar.
		if(LM.playerBehaviour.onAnimFinished == "CULOTOCCATO")
		{
			EvilAudioManager.Self.PlaySFX("bidelloSorpreso", "sfx", 1f, 0f, 0f, false);
			
			LM.playerBehaviour.ResetAnimFinishedStatus();
			
			CameraMan.S.smoothFollowTime = 0.5f;
			CameraMan.S.smoothZoomTime   = 0.5f;
			
			CameraMan.S.SetTargetToFollow(LM.characterBehaviours[bidelloID].transform, new Vector3(0,3,0));
			
			CameraMan.S.SetZoom(0.75f);
			
			LM.characterBehaviours[bidelloID].PlayAnimAndStop("INCAZZO-ConPlayer01");
		
			LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderTransform("#SCAPPADOPOCULO").position, false, false);
				
			Easing.easeFloat(0, 10, 2f,EasingType.Linear).setOnEasingComplete(delegate()
			{ 
				LM.characterBehaviours[bidelloID].FindPathWorldSpace(LM.GetPlaceholderTransform("#STACCABARRA").position, "POSSTACCABARRA");
			});
		}
		
		if(LM.characterBehaviours[bidelloID].onWalkFinished == "POSSTACCABARRA")
		{
			CameraMan.S.smoothFollowTime = 0.2f;
			
			// The crossbar object is hidden as the janitor starts pulling off the bar.
			LM.objectBehaviours[traveID].DeactivateAndHide();
			
			LM.characterBehaviours[bidelloID].ResetWalkFinishedStatus();
		
			LM.characterBehaviours[bidelloID].PlayAnim("STACCA_BARRA-Campo", 1, "BARRASTACCATA");
			
			EvilAudioManager.Self.PlaySFX("bidelloStrappaBarra", "sfx", 1f, 0f, 0f, false);
			
			animStaccaBarra = true;
		}
		
		if(animStaccaBarra == true)
		{
			int fc = LM.charactersMCB[bidelloID].movieClip.getCurrentFrame();
			
			// At frame 360 the bar is released; barraInVolo starts its flight later in this same
			// frame.
			if(fc >= 360)
			{
				animStaccaBarra = false;
				barraInVolo 	= true;
				
				EvilAudioManager.Self.PlaySFX("swosh", "sfx", 1f, 0f, 0f, false);
			}
		}
		
		if(barraInVolo == true)
		{			
			CameraMan.S.SetTargetToFollow(LM.objectsObjs[barraPiegataID].transform);
			
			// The bar flies in 0.7 s from 9 units above the janitor to "#ATTERRAGGIOBARRA".
			Easing.easeVector3(LM.characterBehaviours[bidelloID].transform.position + new Vector3(0,9,0), LM.placeholders["#ATTERRAGGIOBARRA"].position, 0.7f, EasingType.Linear)
				.setOnEasingProgressVector3(delegate(Easing es, Vector3 val)
				{
					LM.objectsObjs[barraPiegataID].transform.position = val;
				})
				.setOnEasingComplete(delegate()
				{
					EvilAudioManager.Self.PlaySFX("hitfloor", "sfx", 1f, 0f, 0f, false);
				});

			barraInVolo = false;
		}

		
		// After pulling the bar, the janitor walks back, and 2 seconds later the camera returns to
		// the player and input comes back on; input was turned off when the touch was clicked.
		if(LM.characterBehaviours[bidelloID].onAnimFinished == "BARRASTACCATA")
		{
			CameraMan.S.SetZoom(0.4f);
			
			LM.characterBehaviours[bidelloID].ResetAnimFinishedStatus();
			
			LM.characterBehaviours[bidelloID].FindPathWorldSpace(LM.GetPlaceholderTransform("#BIDELLOINCAZ1").position, "REINCAZ");
			
			Easing.easeFloat(0, 10, 2f,EasingType.Linear).setOnEasingComplete(delegate 
			{ 
				
				CameraMan.S.SetTargetToFollow(LM.playerBehaviour.transform);
			
				CameraMan.S.smoothZoomTime   = 0.5f;
				CameraMan.S.smoothFollowTime = 0.5f;
							
				CameraMan.S.SetZoom(1f);
				
				LM.inputEnabled = true;
				
			});
		}
		
		// Back in place, the janitor plays his angry loop again, and a 1.5-second ease delays the
		// water sound.
		if(LM.characterBehaviours[bidelloID].onWalkFinished == "REINCAZ")
		{
			LM.characterBehaviours[bidelloID].ResetWalkFinishedStatus();
			
			LM.characterBehaviours[bidelloID].PlayAnim("INCAZZO-ConFamiglia01");
			
			Easing.easeFloat(0, 10, 1.5f,EasingType.Linear).setOnEasingComplete(delegate(){ EvilAudioManager.Self.PlaySFX("bidelloAcqua", "sfx", 1f, 0f, 0f, false); });
		}
		
		// hai toccato la barra piegata?
		
		if(barraPiegataToccata)
		{
			// Cleared here so that one click gives one walk to "#TAKEBARRA".
			barraPiegataToccata = false;
			
			Vector3 alzabarra = LM.GetPlaceholderTransform("#TAKEBARRA").position;
			
			LM.playerBehaviour.FindPathWorldSpace(alzabarra, "ARRIVATOTAKEBARRA", false, false);
		}
		
		if(LM.playerBehaviour.onWalkFinished == "ARRIVATOTAKEBARRA")
		{
			LM.playerBehaviour.ResetWalkFinishedStatus();
			
			LM.playerBehaviour.PlayAnim("BRING-Down", -1, "ONBARRAPRESA");
		}

		// When the pick-up animation ends, the bent bar is hidden and the player switches to the
		// walk with the bar.
		if(LM.playerBehaviour.onAnimFinished == "ONBARRAPRESA")
		{
			// DISATTIVA LA BARRA
			
			LM.objectBehaviours[barraPiegataID].DeactivateAndHide();
			
			// PRENDI LA BARRA
			
			LM.playerBehaviour.ResetAnimFinishedStatus();
			
			LM.playerBehaviour.SetWalkWithBarra();
			
			LM.playerBehaviour.PlayAnimIdle();
		}
	}
	
	public void _7U()
	{
		// Once exiting is set, this stage does nothing more.
		if(exiting == true)
			return;
		
		// Setup stops the ambience, sends the player to "#PLAYERPOSINFARTO" and starts the rescue
		// scene after 2 seconds.
		if(done == false)
		{
			EvilAudioManager.Self.StopSfx("PartitaAperto");
			
			done = true;
			
			// RAGGIUNGE SDRAIATO
			
			LM.playerBehaviour.FindPathWorldSpace(LM.GetPlaceholderPos("#PLAYERPOSINFARTO"), true, false);
			
			Easing.easeFloat(0, 1, 2f,EasingType.Linear).setOnEasingComplete(delegate(){ LM.StartScenettaSalvataggio(-1); });
		}
		
		// Polled every frame until LM.prontoAlMassaggio is set; then the level is unloaded and the
		// machine changes state.
		if(LM.prontoAlMassaggio == true)
		{
			exiting = true;
			
			EvilAudioManager.Self.StopSfx("PartitaAperto");
			
			LM.UnloadALL();
			
			goToState("MASSAGGIO");
		}
	}
	
	public void goToState(string stateName)
	{
		// myManager is not declared in this class and is reached through State.
		myManager.changeToState(stateName);
	}
	
    public override void resetState()
    {
    	
    }
    
    public override void onStateExit ()
    {
    }
	
	public override void onStateAdded ()
    {

    }
	
	public void handleControls()
	{	
	}
}
