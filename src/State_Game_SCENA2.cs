/*
 * Runs one scene as a state machine over two levels, CASA01 and CASA02, through a LevelMan
 * component created on entry. onStateEnter builds both levels, their items, the hidden Polp
 * counterparts and two bubble objects. update dispatches on state to _1U, _2U, _3U or _4U, then
 * handles clicks and the ends of walks and animations. Those steps are chained by string tags: a
 * walk or animation starts with a tag, later updates compare onWalkFinished or onAnimFinished
 * against it, and the status is reset before acting. Item data passes from update to _3U through
 * oggettiPiazzati and currentPolpettonePlaceholder.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.swf;
using pumpkin;
using System;

public class State_Game_SCENA2 : State 
{
	/// <summary>
	/// Current phase, 1 to 4, dispatched in update; set to 1 on entry and advanced only by
	/// NextState.
	/// </summary>
	public int state;
	/// <summary>
	/// Run-once guard for _4U; NextState clears it so each new phase starts with it false.
	/// </summary>
	public bool done;
	/// <summary>
	/// Set by _2U when Fico and the Nerd each reach their chat spot; both must be true before state
	/// 2 ends.
	/// </summary>
	public bool done1;
	public bool done2;
	/// <summary>
	/// Sofa object shown at #DIVANO until _1U destroys it and adds object_DIVANO in its place.
	/// </summary>
	public int divanoAmiciID;
	public int divanoID;
	/// <summary>
	/// Item IDs here come in pairs with a matching PolpID: the item is pickable in the rooms, while
	/// its Polp counterpart waits at x = -100 until placed on a polpettone slot.
	/// </summary>
	public int ragnoID;
	public int ragnoPolpID;
	public int dinosxID;
	public int dinosxPolpID;
	public int dinodxID;
	public int dinodxPolpID;
	public int nidoID;
	public int nidoPolpID;
	public int libriID;
	public int libriPolpID;
	public int dartID;
	public int dartPolpID;
	public int teschioID;
	public int teschioPolpID;
	public int bananaID;
	public int bananaPolpID;
	public int formaggioID;
	public int formaggioPolpID;
	public int tntID;
	public int tntPolpID;
	public int mattoniID;
	public int mattoniPolpID;
	public int bugID;
	public int bugPolpID;
	public int ossoID;
	public int ossoPolpID;
	public int candelaID;
	public int candelaPolpID;
	public int polloID;
	public int polloPolpID;
	public int spaghettiID;
	public int spaghettiPolpID;
	/// <summary>
	/// Indices into the character lists; -1 until _1U adds the characters, which the amicoFicoID
	/// &gt;= 0 check in _3U relies on.
	/// </summary>
	public int amicoFicoID;
	public int amicoNerdID;
	/// <summary>
	/// Bubble objects whose animations show the entries of voglieFico and voglieNerd in _3U.
	/// </summary>
	public int voglie01ID;
	public int voglie02ID;
	public int laserID;
	/// <summary>
	/// uscitoDaSala latches the first time _1U sees the level ID go from 0 to 1; inSala gates the
	/// talking sounds.
	/// </summary>
	public bool uscitoDaSala;
	public bool inSala;
	public int oldLevelID;
	/// <summary>
	/// Seconds since that latch, compared against 5 in _1U.
	/// </summary>
	public float elapsedUscitoDaSala;
	public float sceltaCibiElapsed;
	/// <summary>
	/// Cravings shown in the two bubbles, appended by ScegliCibi from the names left after the
	/// random drop.
	/// </summary>
	public List<string> voglieFico;
	public List<string> voglieNerd;
	/// <summary>
	/// Parallel lists: valide[i] is a craving name and valideOggetti[i] the item it stands for;
	/// after ScegliCibi each holds three entries.
	/// </summary>
	public List<string> valide;
	public List<string> valideOggetti;
	public float elapsedFumettoFico;
	public float elapsedFumettoNerd;
	public int currentVogliaFico;
	public int currentVogliaNerd;
	/// <summary>
	/// Pick-up parameters chosen in update from the clicked placeholder and used when the
	/// PICKOBJECTWALK walk completes.
	/// </summary>
	public string pickAnim;
	public string picksound;
	public int pickSign;
	public string pickedObjectName;
	public int pickedObjectID;
	/// <summary>
	/// Placement slots #PPOLP1 to #PPOLP3; currentPolpettonePlaceholder indexes the next free one,
	/// and reaching 3 triggers the check in _3U.
	/// </summary>
	public List<string> polpettonePlaceholderList;
	/// <summary>
	/// Names and Polp IDs of the items placed so far, in order; used by the check, the laser squash
	/// and the respawn.
	/// </summary>
	public List<string> oggettiPiazzati;
	public List<int> oggettiPiazzatiPolpID;
	public int currentPolpettonePlaceholder;
	/// <summary>
	/// Outcome flags of the check in _3U; polpettoneGiusto is consumed on the next pass,
	/// polpettoneSbagliato holds until FINELASER ends.
	/// </summary>
	public bool polpettoneGiusto;
	public bool polpettoneSbagliato;
	public bool endGame;
	public LevelMan LM;
	public bool exiting;
	public bool laserAttivo;
	public bool laserAnimation;
	/// <summary>
	/// Timers and random limits for the talking sounds in updateSFXAmiciCheParlano.
	/// </summary>
	private float ficoTalkElapsed;
	private float nerdTalkElapsed;
	private float ficoMaxTalk;
	private float nerdMaxTalk;
	private bool talkStopped;
	/// <summary>
	/// ficoInfarto is set when the INFARTO animation starts; ficoInfartoSFX makes its sound play
	/// once.
	/// </summary>
	private bool ficoInfarto;
	private bool ficoInfartoSFX;
	/// <summary>
	/// Seconds between automatic re-selections in _3U.
	/// </summary>
	private float timeSceltaCibi;
	private bool laserDoor;
	/// <summary>
	/// One-shot flags, one per sound cue of the laser animation, cleared when a wrong set starts
	/// it.
	/// </summary>
	private bool laserBzz0;
	private bool laserBzz1;
	private bool laserBzz2;
	private bool laserBzz3;
	private bool laserBzz4;
	private bool laserLaser;
	private bool laserDoorb;
	private bool laserBzz0b;
	private bool laserBzz1b;
	private bool laserBzz2b;
	private bool laserBzz3b;
	private bool laserBzz4b;

	public State_Game_SCENA2()
	{
	}

	/// <summary>
	/// Builds the scene in a fixed order: create LevelMan from the #LevelMan resource, load both
	/// levels, add items, add the parked Polp counterparts and bubbles, then put the player at
	/// #START in CASA01 and reset the per-run fields.
	/// </summary>
	public override void onStateEnter()
	{
		// With 100000 seconds, _3U re-runs ScegliCibi only after that long in state 3.
		timeSceltaCibi = 100000f;
		UnityEngine.Object levelManPrefab = Resources.Load("#LevelMan");
		GameObject levelManObj = UnityEngine.Object.Instantiate(levelManPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		this.LM = levelManObj.GetComponent<LevelMan>();
		this.LM.Initialize();
		this.LM.backToMenu = false;
		EvilCameraManager.Self.FadeIn(1f, EasingType.Linear);
		this.LM.LoadAndInstantiatePlayer();
		// CASA01 is activated before its items are added and CASA02 before the rest, so each group
		// of #P_ placeholders is looked up with the level it is listed under active.
		this.LM.LoadAndAddLevel("CASA01", true, true);
		this.LM.LoadAndAddLevel("CASA02", true, true);
		this.LM.ActivateLevel("CASA01", Vector3.zero, false);
		this.amicoFicoID = -1;
		this.amicoNerdID = -1;
		this.voglieNerd = new List<string>();
		this.voglieFico = new List<string>();
		this.valide = new List<string>();
		this.valideOggetti = new List<string>();
		EvilLogger.log ("Entering 'State_Game_SCENA2' State");
		this.divanoAmiciID = this.LM.AddObject("object_DIVANOEAMICI", this.LM.GetPlaceholderTransform("#DIVANO").position);
		this.ragnoID = this.LM.AddObject("object_RAGNO", this.LM.GetPlaceholderTransform("#P_RAGNO").position);
		this.dinosxID = this.LM.AddObject("object_DINOSX", this.LM.GetPlaceholderTransform("#P_DINOSX").position);
		this.dinodxID = this.LM.AddObject("object_DINODX", this.LM.GetPlaceholderTransform("#P_DINODX").position);
		this.nidoID = this.LM.AddObject("object_NIDO", this.LM.GetPlaceholderTransform("#P_NIDO").position);
		this.libriID = this.LM.AddObject("object_LIBRI", this.LM.GetPlaceholderTransform("#P_LIBRI").position);
		this.dartID = this.LM.AddObject("object_DART", this.LM.GetPlaceholderTransform("#P_DART").position);
		this.LM.ActivateLevel("CASA02", Vector3.zero, false);
		this.teschioID = this.LM.AddObject("object_TESCHIO", this.LM.GetPlaceholderTransform("#P_TESCHIO").position);
		this.bananaID = this.LM.AddObject("object_BANANA", this.LM.GetPlaceholderTransform("#P_BANANA").position);
		this.formaggioID = this.LM.AddObject("object_FORMAGGIO", this.LM.GetPlaceholderTransform("#P_FORMAGGIO").position);
		this.tntID = this.LM.AddObject("object_TNT", this.LM.GetPlaceholderTransform("#P_TNT").position);
		this.mattoniID = this.LM.AddObject("object_MATTONI", this.LM.GetPlaceholderTransform("#P_MATTONI").position);
		this.bugID = this.LM.AddObject("object_BUG", this.LM.GetPlaceholderTransform("#P_BUG").position);
		this.ossoID = this.LM.AddObject("object_OSSO", this.LM.GetPlaceholderTransform("#P_OSSO").position);
		this.candelaID = this.LM.AddObject("object_CANDELA", this.LM.GetPlaceholderTransform("#P_CANDELA").position);
		this.polloID = this.LM.AddObject("object_POLLO", this.LM.GetPlaceholderTransform("#P_POLLO").position);
		this.laserID = this.LM.AddObject("object_LASER", this.LM.GetPlaceholderTransform("#LASER").position);
		// The laser stays stopped until _3U plays its LASER animation after a wrong set.
		this.LM.objectBehaviours[this.laserID].MyStopAnimation();
		// Polp counterparts and bubbles wait at x = -100 until code moves them onto a slot or next
		// to a character.
		Vector3 hiddenPosition = new Vector3(-100f, 0f, 0f);
		this.ragnoPolpID = this.LM.AddObject("object_RAGNO_polp", hiddenPosition);
		this.dinosxPolpID = this.LM.AddObject("object_DINOSX_polp", hiddenPosition);
		this.dinodxPolpID = this.LM.AddObject("object_DINODX_polp", hiddenPosition);
		this.nidoPolpID = this.LM.AddObject("object_NIDO_polp", hiddenPosition);
		this.libriPolpID = this.LM.AddObject("object_LIBRI_polp", hiddenPosition);
		this.dartPolpID = this.LM.AddObject("object_DART_polp", hiddenPosition);
		this.teschioPolpID = this.LM.AddObject("object_TESCHIO_polp", hiddenPosition);
		this.bananaPolpID = this.LM.AddObject("object_BANANA_polp", hiddenPosition);
		this.formaggioPolpID = this.LM.AddObject("object_FORMAGGIO_polp", hiddenPosition);
		this.tntPolpID = this.LM.AddObject("object_TNT_polp", hiddenPosition);
		this.mattoniPolpID = this.LM.AddObject("object_MATTONI_polp", hiddenPosition);
		this.bugPolpID = this.LM.AddObject("object_BUG_polp", hiddenPosition);
		this.ossoPolpID = this.LM.AddObject("object_OSSO_polp", hiddenPosition);
		this.candelaPolpID = this.LM.AddObject("object_CANDELA_polp", hiddenPosition);
		this.polloPolpID = this.LM.AddObject("object_POLLO_polp", hiddenPosition);
		this.spaghettiPolpID = this.LM.AddObject("object_SPAGHETTI_polp", hiddenPosition);
		this.voglie01ID = this.LM.AddObject("object_VOGLIE01", hiddenPosition);
		this.voglie02ID = this.LM.AddObject("object_VOGLIE02", hiddenPosition);
		// Reactivating CASA01 last places the player at #START there, so play begins in CASA01.
		this.LM.ActivateLevel("CASA01", this.LM.GetPlaceholderTransform("#START").position, false);
		this.LM.playerBehaviour.SetWalkNormal();
		this.currentPolpettonePlaceholder = 0;
		this.polpettonePlaceholderList = new List<string>();
		this.polpettonePlaceholderList.Add("#PPOLP1");
		this.polpettonePlaceholderList.Add("#PPOLP2");
		this.polpettonePlaceholderList.Add("#PPOLP3");
		this.oggettiPiazzati = new List<string>();
		this.oggettiPiazzatiPolpID = new List<int>();
		this.polpettoneGiusto = false;
		this.polpettoneSbagliato = false;
		this.endGame = false;
		this.exiting = false;
		this.ficoInfarto = false;
		this.sceltaCibiElapsed = 0f;
		this.elapsedFumettoFico = 0f;
		this.elapsedFumettoNerd = 0f;
		this.state = 1;
		this.LM.exitingFromLevel = false;
		this.LM.ShowScore();
		this.uscitoDaSala = false;
		this.inSala = true;
		this.elapsedUscitoDaSala = 0f;
		this.LM.globalScaleMUL = 0.5f;
		// Starting at 1 means the 0-to-1 check in _1U cannot latch on the first update; level 0
		// must be seen first.
		this.oldLevelID = 1;
		CameraMan.S.SetCameraSize(6f);
		this.LM.inputEnabled = true;
		this.LM.inputEnabledGUI = true;
		EvilAudioManager.Self.SetMusicFadeTime(2f);
		EvilAudioManager.Self.PlayMusic("GameMusic", true);
	}

	public override void update()
	{
		// Leaving for the menu unloads everything and destroys the LevelMan object before the
		// state change; return skips the rest of the update.
		if (this.LM.backToMenu)
		{
			this.LM.UnloadALL();
			UnityEngine.Object.Destroy(this.LM.gameObject);
			this.goToState("MainMenu");
			return;
		}
		// While paused nothing below runs, so the phase timers built from Time.deltaTime stop
		// advancing too.
		if (this.LM.pause)
		{
			return;
		}
		switch (this.state)
		{
		case 1:
			this._1U();
			break;
		case 2:
			this._2U();
			break;
		case 3:
			this._3U();
			break;
		case 4:
			this._4U();
			break;
		}
		// Frame 379 of Fico's clip is the cue point for the sound; ficoInfartoSFX keeps it from
		// repeating.
		if (this.ficoInfarto && !this.ficoInfartoSFX)
		{
			if (this.LM.charactersMCB[this.amicoFicoID].movieClip.getCurrentFrame() >= 379)
			{
				EvilAudioManager.Self.PlaySFX("figoInfarto", "sfx", 1f, 0f, 0f, false);
				this.ficoInfartoSFX = true;
			}
		}
		if (this.LM.clicked && this.LM.inputEnabled)
		{
			// Cleared at once so a click is handled in one update only.
			this.LM.clicked = false;
			bool foundPickable = false;
			// A clickable maps to a pick-up placeholder by name: c_RAGNO gives #R_RAGNO,
			// pickedObjectName RAGNO and the index of OBJECT_RAGNO. A hit counts only while
			// nothing is carried.
			foreach (string clickable in this.LM.clickablesClicked)
			{
				string placeholderName = clickable.Replace("c_", "#R_");
				Transform placeholderTransform = this.LM.GetPlaceholderTransform(placeholderName);
				if (placeholderTransform != null && this.LM.playerBehaviour.currentObject == null)
				{
					foundPickable = true;
					this.pickedObjectName = placeholderName.Replace("#R_", string.Empty).ToUpper();
					this.pickedObjectID = this.LM.objectsName.IndexOf("OBJECT_" + this.pickedObjectName);
					// The placeholder's scale encodes the pose: the first axis equal to 1 picks
					// Over, Middle or Down; if none is 1, the previous pickAnim and picksound
					// stay.
					if (placeholderTransform.localScale.x == 1f)
					{
						this.pickAnim = "BRING-Over";
						this.picksound = "eroeJump2";
					}
					else if (placeholderTransform.localScale.y == 1f)
					{
						this.pickAnim = "BRING-Middle";
						this.picksound = "eroeInteract2";
					}
					else if (placeholderTransform.localScale.z == 1f)
					{
						this.pickAnim = "BRING-Down";
						this.picksound = "eroeInteract1";
					}
					// Rotation x under 2 degrees gives sign 1, otherwise -1; the pick-up animation
					// later plays with the negated sign.
					if (placeholderTransform.localEulerAngles.x < 2f)
					{
						this.pickSign = 1;
					}
					else
					{
						this.pickSign = -1;
					}
					if (this.LM.playerBehaviour.currentObject == null)
					{
						Debug.Log("F1");
						this.LM.playerBehaviour.FindPathWorldSpace(placeholderTransform.position, "PICKOBJECTWALK", true, true);
					}
				}
			}
			// Room exits, the polpettone and plain walks are tried only if no item was hit, in
			// that order.
			if (!foundPickable)
			{
				if (this.LM.clickablesClicked.Contains("c_TOCUCINA"))
				{
					// Input stays off and exitingFromLevel on until the EXITED and EXITED2 walks
					// below finish; removing the name stops it re-triggering.
					this.LM.inputEnabled = false;
					Debug.Log("CLICK TOCUCINA");
					this.LM.clickablesClicked.Remove("c_TOCUCINA");
					Debug.Log("F2");
					this.LM.playerBehaviour.FindPathWorldSpace(this.LM.GetPlaceholderTransform("#EXITSALA").position, "EXITED", true, true);
					this.LM.exitingFromLevel = true;
				}
				else if (this.LM.clickablesClicked.Contains("c_TOSALA"))
				{
					this.LM.inputEnabled = false;
					Debug.Log("CLICK TOSALA");
					this.LM.clickablesClicked.Remove("c_TOSALA");
					Debug.Log("F3");
					this.LM.playerBehaviour.FindPathWorldSpace(this.LM.GetPlaceholderTransform("#EXITCUCINA").position, "EXITED", false, true);
					this.LM.exitingFromLevel = true;
				}
				else if (this.LM.clickablesClicked.Contains("c_POLPETTONE") && this.LM.playerBehaviour.currentObject != null && this.currentPolpettonePlaceholder < this.polpettonePlaceholderList.Count)
				{
					Debug.Log("CLICK POLPETTONE");
					this.LM.clickablesClicked.Remove("c_POLPETTONE");
					Debug.Log("F4");
					this.LM.playerBehaviour.FindPathWorldSpace(this.LM.GetPlaceholderTransform("#PPOSAROBA").position, "ARRIVATOAPOLPETTONE", false, true);
				}
				else if (this.LM.playerBehaviour != null && this.LM.inputEnabled && this.LM.exitingFromLevel == false)
				{
					Debug.Log("F5");
					this.LM.playerBehaviour.FindPathScreenSpace(Input.mousePosition, false, true);
				}
			}
		}
		// Each completion handler resets the status first; without that it would run again on
		// every update.
		if (this.LM.playerBehaviour.onWalkFinished == "PICKOBJECTWALK")
		{
			this.LM.playerBehaviour.ResetWalkFinishedStatus();
			this.LM.playerBehaviour.PlayAnim(this.pickAnim, -this.pickSign, "ONPICKUP");
			EvilAudioManager.Self.PlaySFX(this.picksound, "sfx", 1f, 0.1f, 0f, false);
			// DART scores 100, every other item 2.
			if (this.pickedObjectName != "DART")
			{
				this.LM.AddScore(2, CatalogManager.Self["COLLEZIONISTA"], this.LM.player.transform.position);
			}
			else
			{
				this.LM.AddScore(100, CatalogManager.Self["DART"], this.LM.player.transform.position);
			}
		}
		// Only after the pick-up animation ends is the item marked picked and handed to the
		// player.
		if (this.LM.playerBehaviour.onAnimFinished == "ONPICKUP")
		{
			this.LM.playerBehaviour.ResetAnimFinishedStatus();
			this.LM.objectBehaviours[this.pickedObjectID].SetPickedupState();
			this.LM.playerBehaviour.PickUpObject(this.LM.objectsObjs[this.pickedObjectID]);
		}
		// Placing swaps the carried item for its Polp counterpart: the item is hidden, the
		// counterpart named after it plus _POLP moves onto the current slot at full scale, and the
		// slot index advances. Example: OBJECT_TNT looks up OBJECT_TNT_POLP and on the first
		// placement lands on #PPOLP1.
		if (this.LM.playerBehaviour.onWalkFinished == "ARRIVATOAPOLPETTONE")
		{
			this.LM.playerBehaviour.ResetWalkFinishedStatus();
			this.LM.objectBehaviours[this.pickedObjectID].DeactivateAndHide();
			string polpName = this.LM.objectsName[this.pickedObjectID].ToUpper() + "_POLP";
			int polpID = this.LM.objectsName.IndexOf(polpName);
			string polpettonePlaceholder = this.polpettonePlaceholderList[this.currentPolpettonePlaceholder];
			Vector3 position = this.LM.GetPlaceholderTransform(polpettonePlaceholder).position;
			this.LM.objectsObjs[polpID].transform.position = position;
			this.LM.objectsObjs[polpID].transform.localScale = new Vector3(1f, 1f, 1f);
			this.currentPolpettonePlaceholder++;
			this.LM.playerBehaviour.SetWalkNormal();
			this.LM.playerBehaviour.PlayAnim("IDLE", false);
			// currentObject is cleared here so a new pick-up click is accepted.
			this.LM.playerBehaviour.currentObject = null;
			this.oggettiPiazzati.Add(this.LM.objectsName[this.pickedObjectID].ToUpper());
			this.oggettiPiazzatiPolpID.Add(polpID);
			this.LM.AddScore(2, CatalogManager.Self["PASTICCERE"], this.LM.player.transform.position);
		}
		// A room switch takes two walks: EXITED activates the other level at its entry point and
		// walks in to the #ONENTER placeholder; EXITED2 ends the switch and restores input.
		if (this.LM.exitingFromLevel)
		{
			if (this.LM.playerBehaviour.onWalkFinished == "EXITED")
			{
				Debug.Log("OK CAMBIO LIVELLO");
				this.LM.playerBehaviour.ResetWalkFinishedStatus();
				if (this.LM.currentLevelName == "CASA01")
				{
					this.LM.ActivateLevel("CASA02", this.LM.GetPlaceholderTransform("#ENTERCUCINA").position, false);
					Debug.Log("F6");
					this.LM.playerBehaviour.FindPathWorldSpace(this.LM.GetPlaceholderTransform("#ONENTERCUCINA").position, "EXITED2", false, false);
					this.LM.inputEnabled = false;
				}
				else if (this.LM.currentLevelName == "CASA02")
				{
					this.LM.ActivateLevel("CASA01", this.LM.GetPlaceholderTransform("#ENTERSALA").position, false);
					Debug.Log("F7");
					this.LM.playerBehaviour.FindPathWorldSpace(this.LM.GetPlaceholderTransform("#ONENTERSALA").position, "EXITED2", false, false);
					this.LM.inputEnabled = false;
				}
			}
			if (this.LM.playerBehaviour.onWalkFinished == "EXITED2")
			{
				this.LM.playerBehaviour.ResetWalkFinishedStatus();
				this.LM.exitingFromLevel = false;
				this.LM.inputEnabled = true;
			}
		}
	}

	/// <summary>
	/// Brings a placed item back to its #P_ placeholder, growing its scale from 0 to 1 with an
	/// elastic easing; OBJECT_RAGNO returns to #P_RAGNO. Completion sets the scale to exactly 1
	/// whatever the last progress value was.
	/// </summary>
	public void SpawnObject(string _name)
	{
		_name = _name.ToUpper();
		int id = this.LM.objectsName.IndexOf(_name);
		string placeHName = "#P_" + _name.Replace("OBJECT_", string.Empty);
		this.LM.objectsObjs[id].transform.localScale = new Vector3(0f, 0f, 0f);
		this.LM.objectBehaviours[id].ActivateAndShow(this.LM.GetPlaceholderPos(placeHName));
		Easing.easeFloat(0f, 1f, 1.5f, EasingType.InElasticSmall).setOnEasingProgressFloat(delegate(Easing es, float val)
		{
			this.LM.objectsObjs[id].transform.localScale = new Vector3(val, val, val);
		}).setOnEasingComplete(delegate
		{
			this.LM.objectsObjs[id].transform.localScale = new Vector3(1f, 1f, 1f);
		});
	}

	/// <summary>
	/// Advances one phase and clears done so a run-once block in the next phase starts fresh.
	/// </summary>
	public void NextState()
	{
		this.done = false;
		int previousState = this.state;
		this.state++;
		Debug.Log("STATE CHANGE: " + previousState + " TO " + this.state);
	}

	/// <summary>
	/// Waits for the player to leave: the first move from level ID 0 to 1 starts a timer, and after
	/// 5 seconds, while in level 1, the sofa object is swapped and Fico and the Nerd are added at
	/// #ENTERCUCINA and sent to their chat spots.
	/// </summary>
	public void _1U()
	{
		this.updateSFXAmiciCheParlano();
		int currentLevelID = this.LM.currentLevelID;
		// uscitoDaSala latches once; only that first exit clears inSala, and later moves from 1 to
		// 0 set it back to true.
		if (!this.uscitoDaSala && this.oldLevelID == 0 && currentLevelID == 1)
		{
			this.uscitoDaSala = true;
			this.inSala = false;
			this.elapsedUscitoDaSala = 0f;
		}
		else if (this.oldLevelID == 1 && currentLevelID == 0)
		{
			this.inSala = true;
		}
		if (this.uscitoDaSala)
		{
			this.elapsedUscitoDaSala += Time.deltaTime;
		}
		// Example: leaving at time t, the timer reaches 5 at t+5; if the player is back in level 0
		// by then, the swap waits until they are in level 1 again.
		if (this.uscitoDaSala && this.elapsedUscitoDaSala >= 5f && currentLevelID == 1)
		{
			this.LM.inputEnabled = false;
			this.LM.DestroyObject(this.divanoAmiciID);
			this.divanoID = this.LM.AddObject("object_DIVANO", this.LM.GetPlaceholderTransform("#DIVANO").position);
			this.amicoFicoID = this.LM.AddCharacter("character_FICO", this.LM.GetPlaceholderTransform("#ENTERCUCINA").position, true);
			this.amicoNerdID = this.LM.AddCharacter("character_NERD", this.LM.GetPlaceholderTransform("#ENTERCUCINA").position, true);
			Debug.Log("F8");
			this.LM.characterBehaviours[this.amicoFicoID].FindPathWorldSpace(this.LM.GetPlaceholderTransform("#AMICOFICOCHAT").position, "FICOFINISH");
			// The Nerd's walk starts only when this easing completes, so the two characters do not
			// set off together.
			Easing.easeFloat(0f, 10f, 1f, EasingType.Linear).setOnEasingComplete(delegate
			{
				Debug.Log("F9");
				this.LM.characterBehaviours[this.amicoNerdID].FindPathWorldSpace(this.LM.GetPlaceholderTransform("#AMICONERDCHAT").position, "NERDFINISH");
			});
			this.done1 = false;
			this.done2 = false;
			this.NextState();
		}
		// Recording the ID last makes the transition checks compare against the previous update.
		this.oldLevelID = currentLevelID;
	}

	/// <summary>
	/// Keeps input off until both characters report their walk tags; each then idles facing its own
	/// way, with its bubble offset from it by (-4, 7) or (-1, 7). When both are done, input
	/// returns, ScegliCibi runs and state 3 begins.
	/// </summary>
	public void _2U()
	{
		this.LM.inputEnabled = false;
		if (this.LM.characterBehaviours[this.amicoFicoID].onWalkFinished == "FICOFINISH")
		{
			this.LM.characterBehaviours[this.amicoFicoID].ResetWalkFinishedStatus();
			this.LM.characterBehaviours[this.amicoFicoID].PlayAnimAndStop("IDLE", -1);
			this.LM.objectsObjs[this.voglie01ID].transform.position = this.LM.charactersObjs[this.amicoFicoID].transform.position + new Vector3(-4f, 7f, 0f);
			this.done1 = true;
		}
		if (this.LM.characterBehaviours[this.amicoNerdID].onWalkFinished == "NERDFINISH")
		{
			this.LM.characterBehaviours[this.amicoNerdID].ResetWalkFinishedStatus();
			this.LM.characterBehaviours[this.amicoNerdID].PlayAnimAndStop("IDLE", 1);
			this.LM.objectsObjs[this.voglie02ID].transform.position = this.LM.charactersObjs[this.amicoNerdID].transform.position + new Vector3(-1f, 7f, 0f);
			this.done2 = true;
		}
		if (this.done1 && this.done2)
		{
			Debug.Log("ENABLE INPUT");
			this.LM.inputEnabled = true;
			this.sceltaCibiElapsed = 0f;
			this.ScegliCibi();
			this.NextState();
		}
	}

	/// <summary>
	/// While inSala, each time Fico's timer passes its 3 to 5 second limit, one random Fico line
	/// and one random Nerd line play together and both timers restart. Outside it, all five sounds
	/// are stopped once; talkStopped is cleared again on the next play.
	/// </summary>
	public void updateSFXAmiciCheParlano()
	{
		this.ficoTalkElapsed += Time.deltaTime;
		this.nerdTalkElapsed += Time.deltaTime;
		if (this.ficoTalkElapsed > this.ficoMaxTalk && this.inSala)
		{
			this.talkStopped = false;
			this.ficoMaxTalk = UnityEngine.Random.Range(3f, 5f);
			this.ficoTalkElapsed = 0f;
			// Integer Random.Range excludes the upper bound, so this gives 0 to 2, and the one
			// below 0 to 1.
			switch (UnityEngine.Random.Range(0, 3))
			{
			case 0:
				EvilAudioManager.Self.PlaySFX("figoAnnuisceDivano", "sfx", 0.5f, 0.1f, 0f, false);
				break;
			case 1:
				EvilAudioManager.Self.PlaySFX("figoParlaDivano", "sfx", 0.5f, 0.1f, 0f, false);
				break;
			case 2:
				EvilAudioManager.Self.PlaySFX("figoParlaDivano2", "sfx", 0.5f, 0.1f, 0f, false);
				break;
			}
			this.nerdMaxTalk = UnityEngine.Random.Range(3f, 5f);
			this.nerdTalkElapsed = 0f;
			switch (UnityEngine.Random.Range(0, 2))
			{
			case 0:
				EvilAudioManager.Self.PlaySFX("nerdParlaDivano1", "sfx", 0.5f, 0.1f, 0f, false);
				break;
			case 1:
				EvilAudioManager.Self.PlaySFX("nerdParlaDivano2", "sfx", 0.5f, 0.1f, 0f, false);
				break;
			}
		}
		if (!this.inSala && !this.talkStopped)
		{
			EvilAudioManager.Self.StopSfx("figoAnnuisceDivano");
			EvilAudioManager.Self.StopSfx("figoParlaDivano");
			EvilAudioManager.Self.StopSfx("figoParlaDivano2");
			EvilAudioManager.Self.StopSfx("nerdParlaDivano1");
			EvilAudioManager.Self.StopSfx("nerdParlaDivano2");
			this.talkStopped = true;
		}
	}

	/// <summary>
	/// Runs the placement phase: cycles the bubbles, checks each set of three placed items, plays
	/// the laser sequence and respawns items after a wrong set, and after a right one sends Fico to
	/// the polpettone, ending the phase once an easing completes.
	/// </summary>
	public void _3U()
	{
		this.sceltaCibiElapsed += Time.deltaTime;
		if (this.sceltaCibiElapsed > this.timeSceltaCibi)
		{
			Debug.Log("SCELTA CIBI ELAPSED");
			this.sceltaCibiElapsed = 0f;
			this.ScegliCibi();
		}
		this.elapsedFumettoFico += Time.deltaTime;
		this.elapsedFumettoNerd += Time.deltaTime;
		// Bubbles advance every 3 seconds for Fico and every 4 for the Nerd, wrapping to index 0
		// at the end of each list.
		if (this.elapsedFumettoFico >= 3f && this.voglieFico.Count > 0)
		{
			this.elapsedFumettoFico = 0f;
			string animName = this.voglieFico[this.currentVogliaFico];
			this.LM.objectBehaviours[this.voglie01ID].PlayAnim(animName);
			this.currentVogliaFico++;
			if (this.currentVogliaFico >= this.voglieFico.Count)
			{
				this.currentVogliaFico = 0;
			}
		}
		if (this.elapsedFumettoNerd >= 4f && this.voglieNerd.Count > 0)
		{
			this.elapsedFumettoNerd = 0f;
			string animName2 = this.voglieNerd[this.currentVogliaNerd];
			this.LM.objectBehaviours[this.voglie02ID].PlayAnim(animName2);
			this.currentVogliaNerd++;
			if (this.currentVogliaNerd >= this.voglieNerd.Count)
			{
				this.currentVogliaNerd = 0;
			}
		}
		if (!this.endGame)
		{
			// The check runs once per set: the outcome flags block it until FINELASER clears
			// polpettoneSbagliato, and a right set sets endGame.
			if (this.currentPolpettonePlaceholder >= 3 && !this.polpettoneGiusto && !this.polpettoneSbagliato)
			{
				Debug.Log("OGGETTI PIAZZATI:");
				foreach (string placedObject in this.oggettiPiazzati)
				{
					Debug.Log(placedObject);
				}
				this.LM.inputEnabled = false;
				// All three remaining valideOggetti must be among the placed names, in any order;
				// cheatMode accepts any set. Example: valid POLLO, TNT and BANANA against placed
				// TNT, POLLO and BUG fails on BANANA.
				if ((this.oggettiPiazzati.Contains(this.valideOggetti[0]) && this.oggettiPiazzati.Contains(this.valideOggetti[1]) && this.oggettiPiazzati.Contains(this.valideOggetti[2])) || GameOptions.Self.cheatMode)
				{
					this.polpettoneGiusto = true;
					this.polpettoneSbagliato = false;
					this.endGame = true;
				}
				else
				{
					this.polpettoneSbagliato = true;
					this.polpettoneGiusto = false;
					// A wrong set starts the LASER animation tagged FINELASER, points the camera
					// at the laser and clears the cue flags.
					CameraMan.S.smoothFollowTime = 1f;
					this.LM.objectBehaviours[this.laserID].PlayAnim("LASER", 1, "FINELASER");
					EvilAudioManager.Self.PlaySFX("door", "sfx", 1f, 0f, 0f, false);
					CameraMan.S.SetTargetToFollow(this.LM.objectsObjs[this.laserID].transform);
					this.laserAttivo = true;
					this.laserAnimation = true;
					this.laserBzz0 = false;
					this.laserBzz1 = false;
					this.laserBzz2 = false;
					this.laserBzz3 = false;
					this.laserBzz4 = false;
					this.laserLaser = false;
					this.laserBzz4b = false;
					this.laserBzz3b = false;
					this.laserBzz2b = false;
					this.laserBzz1b = false;
					this.laserBzz0b = false;
					this.laserDoorb = false;
				}
			}
			if (this.laserAnimation)
			{
				int currentFrame = this.LM.objectsMCB[this.laserID].movieClip.getCurrentFrame();
				// The else-if chain lets at most one cue of each group fire per update, so a
				// skipped frame only delays the next cue. Example: if the clip jumps from 10 to
				// 25, bzz0 plays that update and bzz1 on the next.
				if (currentFrame >= 13 && !this.laserBzz0)
				{
					EvilAudioManager.Self.PlaySFX("bzz0", "sfx", 1f, 0f, 0f, false);
					this.laserBzz0 = true;
				}
				else if (currentFrame >= 21 && !this.laserBzz1)
				{
					EvilAudioManager.Self.PlaySFX("bzz1", "sfx", 1f, 0f, 0f, false);
					this.laserBzz1 = true;
				}
				else if (currentFrame >= 28 && !this.laserBzz2)
				{
					EvilAudioManager.Self.PlaySFX("bzz2", "sfx", 1f, 0f, 0f, false);
					this.laserBzz2 = true;
				}
				else if (currentFrame >= 35 && !this.laserBzz3)
				{
					EvilAudioManager.Self.PlaySFX("bzz3", "sfx", 1f, 0f, 0f, false);
					this.laserBzz3 = true;
				}
				else if (currentFrame >= 42 && !this.laserBzz4)
				{
					EvilAudioManager.Self.PlaySFX("bzz4", "sfx", 1f, 0f, 0f, false);
					this.laserBzz4 = true;
				}
				else if (currentFrame >= 55 && !this.laserLaser)
				{
					EvilAudioManager.Self.PlaySFX("laser", "sfx", 1f, 0f, 0f, false);
					this.laserLaser = true;
				}
				if (currentFrame >= 110 && !this.laserBzz4b)
				{
					EvilAudioManager.Self.PlaySFX("bzz4", "sfx", 1f, 0f, 0f, false);
					this.laserBzz4b = true;
				}
				else if (currentFrame >= 117 && !this.laserBzz3b)
				{
					EvilAudioManager.Self.PlaySFX("bzz3", "sfx", 1f, 0f, 0f, false);
					this.laserBzz3b = true;
				}
				else if (currentFrame >= 124 && !this.laserBzz2b)
				{
					EvilAudioManager.Self.PlaySFX("bzz2", "sfx", 1f, 0f, 0f, false);
					this.laserBzz2b = true;
				}
				else if (currentFrame >= 131 && !this.laserBzz1b)
				{
					EvilAudioManager.Self.PlaySFX("bzz1", "sfx", 1f, 0f, 0f, false);
					this.laserBzz1b = true;
				}
				else if (currentFrame >= 138 && !this.laserBzz0b)
				{
					EvilAudioManager.Self.PlaySFX("bzz0", "sfx", 1f, 0f, 0f, false);
					this.laserBzz0b = true;
				}
				else if (currentFrame >= 144 && !this.laserDoorb)
				{
					EvilAudioManager.Self.PlaySFX("door", "sfx", 1f, 0f, 0f, false);
					this.laserDoorb = true;
				}
				// Past frame 150 the cue checks stop.
				if (currentFrame >= 150)
				{
					this.laserAnimation = false;
				}
			}
			// After frame 55, the laser cue point, the placed Polp items are squashed over the
			// easing: at val 0.5 the x scale falls between 0.25 and 0.75 and y between 0.5 and 1;
			// at val 0 x is 0. On completion the camera returns to the player.
			if (this.laserAttivo)
			{
				if (this.LM.objectsMCB[this.laserID].movieClip.getCurrentFrame() > 55)
				{
					this.laserAttivo = false;
					Easing.easeFloat(1f, 0f, 1.5f, EasingType.Linear).setOnEasingProgressFloat(delegate(Easing es, float val)
					{
						foreach (int index in this.oggettiPiazzatiPolpID)
						{
							this.LM.objectsObjs[index].transform.localScale = new Vector3(UnityEngine.Random.Range(val / 2f, val * 1.5f), val + UnityEngine.Random.Range(0f, 1f - val), 1f);
						}
					}).setOnEasingComplete(delegate
					{
						CameraMan.S.SetTargetToFollow(this.LM.player.transform);
						this.LM.AddScore(2, CatalogManager.Self["RIPROVACI"], this.LM.player.transform.position);
					});
				}
			}
			// The end of FINELASER resets the round: slots restart at 0, the player drops
			// everything, each placed item respawns at its #P_ placeholder, the lists empty and
			// input returns.
			if (this.LM.objectBehaviours[this.laserID].onAnimFinished == "FINELASER")
			{
				this.LM.objectBehaviours[this.laserID].ResetAnimFinishedStatus();
				this.polpettoneSbagliato = false;
				this.currentPolpettonePlaceholder = 0;
				this.LM.playerBehaviour.ReleaseAllObjects();
				foreach (string placedObject in this.oggettiPiazzati)
				{
					this.SpawnObject(placedObject);
				}
				this.oggettiPiazzati.Clear();
				this.oggettiPiazzatiPolpID.Clear();
				this.LM.inputEnabled = true;
			}
		}
		if (this.polpettoneGiusto)
		{
			// Consumed at once so the reward and Fico's walk start only one time; the bubbles are
			// detached and moved to x = -100.
			this.polpettoneGiusto = false;
			this.LM.objectsObjs[this.voglie01ID].transform.parent = null;
			this.LM.objectsObjs[this.voglie01ID].transform.position = new Vector3(-100f, 0f, 0f);
			this.LM.objectsObjs[this.voglie02ID].transform.parent = null;
			this.LM.objectsObjs[this.voglie02ID].transform.position = new Vector3(-100f, 0f, 0f);
			this.LM.AddScore(2, CatalogManager.Self["RICETTA"], this.LM.player.transform.position);
			this.LM.characterBehaviours[this.amicoFicoID].FindPathWorldSpace(this.LM.GetPlaceholderTransform("#PMANGIAPOLPETTONE").position, "FICOARRIVATOALPOLPETTONE");
		}
		// Skips the check while the ID is still -1, before the characters exist.
		if (this.amicoFicoID >= 0)
		{
			if (this.LM.characterBehaviours[this.amicoFicoID].onWalkFinished == "FICOARRIVATOALPOLPETTONE")
			{
				this.LM.characterBehaviours[this.amicoFicoID].ResetWalkFinishedStatus();
				this.LM.characterBehaviours[this.amicoFicoID].PlayAnim("INFARTO", 1);
				this.ficoInfarto = true;
				CameraMan.S.smoothFollowTime = 0.5f;
				CameraMan.S.SetTargetToFollow(this.LM.GetPlaceholderTransform("#CAMERAINFARTO"));
				// State 4 begins only when this easing completes, after scenaPrecedente is set to
				// 02.
				Easing.easeFloat(0f, 10f, 4f, EasingType.Linear).setOnEasingComplete(delegate
				{
					this.LM.scenaPrecedente = "02";
					this.NextState();
				});
			}
		}
	}

	/// <summary>
	/// Keeps three of five cravings by dropping two random indexes from the parallel valide and
	/// valideOggetti lists, so each craving stays paired with its item. Example: Range(0, 5) giving
	/// 2 drops Voglie02-01 with OBJECT_TNT, then Range(0, 4) giving 0 drops Voglie01-01 with
	/// OBJECT_POLLO, leaving OBJECT_RAGNO, OBJECT_BUG and OBJECT_BANANA.
	/// </summary>
	public void ScegliCibi()
	{
		Debug.Log("*****NUOVA SCELTA CIBI*****");
		List<string> shownCravings = new List<string>();
		this.valide.Clear();
		this.valideOggetti.Clear();
		shownCravings.Add("Voglie01-01");
		shownCravings.Add("Voglie01-06");
		shownCravings.Add("Voglie02-01");
		shownCravings.Add("Voglie02-02");
		shownCravings.Add("Voglie02-04");
		this.valide.Add("Voglie01-01");
		this.valide.Add("Voglie01-06");
		this.valide.Add("Voglie02-01");
		this.valide.Add("Voglie02-02");
		this.valide.Add("Voglie02-04");
		this.valideOggetti.Add("OBJECT_POLLO");
		this.valideOggetti.Add("OBJECT_RAGNO");
		this.valideOggetti.Add("OBJECT_TNT");
		this.valideOggetti.Add("OBJECT_BUG");
		this.valideOggetti.Add("OBJECT_BANANA");
		int index = -1;
		string droppedCraving = string.Empty;
		index = UnityEngine.Random.Range(0, this.valide.Count);
		droppedCraving = this.valide[index];
		this.valide.RemoveAt(index);
		this.valideOggetti.RemoveAt(index);
		shownCravings.Remove(droppedCraving);
		index = UnityEngine.Random.Range(0, this.valide.Count);
		droppedCraving = this.valide[index];
		this.valide.RemoveAt(index);
		this.valideOggetti.RemoveAt(index);
		shownCravings.Remove(droppedCraving);
		Debug.Log("VALIDE OGGETTI:");
		foreach (string validObject in this.valideOggetti)
		{
			Debug.Log(validObject);
		}
		// Names starting with Voglie01 go to Fico's bubble and the rest to the Nerd's; these lists
		// are appended to.
		foreach (string craving in shownCravings)
		{
			if (craving.StartsWith("Voglie01"))
			{
				this.voglieFico.Add(craving);
			}
			else
			{
				this.voglieNerd.Add(craving);
			}
		}
		foreach (string validObject in this.valideOggetti)
		{
			Debug.LogWarning(validObject);
		}
		// Starting indexes are random; for an empty list Range(0, 0) returns 0, and _3U skips that
		// bubble through its Count check.
		this.currentVogliaFico = UnityEngine.Random.Range(0, this.voglieFico.Count);
		this.currentVogliaNerd = UnityEngine.Random.Range(0, this.voglieNerd.Count);
	}

	/// <summary>
	/// Starts the closing scene once, guarded by done, then checks each update for
	/// LM.prontoAlMassaggio before unloading and switching to MASSAGGIO; exiting stops further work
	/// after the switch is requested.
	/// </summary>
	public void _4U()
	{
		if (this.exiting)
		{
			return;
		}
		if (!this.done)
		{
			this.done = true;
			this.LM.playerBehaviour.FindPathWorldSpace(this.LM.GetPlaceholderPos("#PLAYERPOSINFARTO"), true, false);
			this.LM.StartScenettaSalvataggio(1);
		}
		if (this.LM.prontoAlMassaggio)
		{
			this.exiting = true;
			this.LM.UnloadALL();
			this.goToState("MASSAGGIO");
		}
	}

	/// <summary>
	/// State changes go through the owning manager held in myManager.
	/// </summary>
	public void goToState(string stateName)
	{
		this.myManager.changeToState(stateName);
	}

	public override void resetState()
	{
	}

	/// <summary>
	/// Nothing runs here; update and _4U call UnloadALL themselves before goToState.
	/// </summary>
	public override void onStateExit()
	{
	}

	public override void onStateAdded()
	{
	}

	public void handleControls()
	{
	}
}
