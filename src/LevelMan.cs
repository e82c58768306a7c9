/*
 * Runs one scene-wide MonoBehaviour, reached through the lazily cached S property. It loads level
 * prefabs, the player, characters and objects into parallel lists, and the index they share is the
 * ID returned to callers. It also keeps placeholder and clickable lookups keyed by upper-cased
 * names. Initialize must run before the other methods because it creates the level, walk and
 * placeholder collections, the score label and the pause button. UnloadALL destroys all of that
 * and nulls the GUI references so the next Initialize rebuilds them. Each frame Update turns a
 * left click into a list of hit collider names, and while salvataggioInCorso is set those clicks
 * are checked against a fixed order that scores, animates the icons and finally sets
 * prontoAlMassaggio.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class LevelMan : MonoBehaviour {	
    /// <summary>
    /// Cache behind S; stays null until an access finds an instance in the scene.
    /// </summary>
    protected static LevelMan _self;
		
		public float globalScaleMUL = 1f;
		
		/// <summary>
		/// Update accepts a click when either flag is true; CheckSequenza clears both while icons
		/// animate and sets both again when the animation ends.
		/// </summary>
		public bool inputEnabled = true;
		public bool inputEnabledGUI = true;
		
    public LevelMan() {
			
		}
		
    /// <summary>
    /// Searches the scene with FindObjectOfType only while the cache is null; with no LevelMan
    /// present it returns null and searches again on the next access.
    /// </summary>
    public static LevelMan S {
        get {
            if (_self == null) {
                _self = FindObjectOfType(typeof(LevelMan)) as LevelMan;
            }
            return _self;
        }
    }
		
		//DEBUG
		public bool testMode = false;
		public bool ______DEBUG_____;
		
		public int currentLevelID = 0;
		public string currentLevelName;
		public GameObject currentLevelObj;
		public WalkMan currentWalkMan;
		
		/// <summary>
		/// Set by StartScenettaSalvataggio and cleared after the full sequence; while true, Update
		/// calls UpdateSalvataggio every frame.
		/// </summary>
		public bool salvataggioInCorso;
		/// <summary>
		/// Becomes true only after the complete correct sequence plus its two-second wait;
		/// Initialize resets it to false.
		/// </summary>
		public bool prontoAlMassaggio;
		/// <summary>
		/// Skips Initialize when it was already called explicitly, so state built by that call is
		/// not rebuilt.
		/// </summary>
		void Start() {
			if (!initialized)
				Initialize();
		}
		
		public string scenaPrecedente;
		
		//GameLevels
		public List<string>			levelNames;
		public List<GameObject>	levelObjs;
		
		public List<WalkMan>	walkMans;
		
		public bool initialized;
		
		public GameObject		player;
		public PlayerBehaviour	playerBehaviour;
		
		public bool savedInputEnabled;
		/// <summary>
		/// Once true, Update and CheckSequenza return at once; Initialize does not clear it.
		/// </summary>
		public bool exitingFromLevel;

		/// <summary>
		/// Stored by StartScenettaSalvataggio and forwarded to every PlayerBehaviour.PlayAnim call
		/// of the sequence check.
		/// </summary>
		public int signAnim = 0;
		
		//Characters
		public List<string>			charactersName;
		public List<GameObject>		charactersObjs;
		public List<MovieClipBehaviour>	charactersMCB;
		public List<CharacterBehaviour>	characterBehaviours;
		
		//Objects
		public List<string>			objectsName;
		public List<GameObject>		objectsObjs;
		public List<MovieClipBehaviour>	objectsMCB;
		public List<ObjectBehaviour>	objectBehaviours;
		
		/// <summary>
		/// Keyed by the upper-cased names of the children of the Clickables child.
		/// </summary>
		public Dictionary<string, BoxCollider>	myClickables;
		/// <summary>
		/// Names of every collider hit by the last accepted click, each at most once; cleared on
		/// each new click and after UpdateSalvataggio handles them.
		/// </summary>
		public List<string>								clickablesClicked;
		
		public bool clicked;
		public bool pressed;

		/// <summary>
		/// Indices into the object lists for the five icons, set by StartScenettaSalvataggio; field
		/// N holds the icon loaded from the prefab ending in 0N.
		/// </summary>
		public int infartoIcona01ID;
		public int infartoIcona02ID;
		public int infartoIcona03ID;
		public int infartoIcona04ID;
		public int infartoIcona05ID;

		/// <summary>
		/// sequenzaGiusta is rebuilt each round as 1, 2, 4, 3, 5; sequenzaCorrente holds the digits
		/// clicked so far and is never created by this class.
		/// </summary>
		public List<string> sequenzaGiusta;
		public List<string> sequenzaCorrente;
		
		EvilGuiLabel	lblPUNTI;
		public EvilGuiLabel	uppingScore;
		public EvilGuiLabel	lblLoading;
		
		public int	puntiTotali = 0;
		
		//Pause
		public bool pause = false;
		public bool backToMenu = false;
		
		/// <summary>
		/// One dictionary shared by every loaded level, keyed by upper-cased child names beginning
		/// with "#".
		/// </summary>
		public Dictionary<string, Transform>	placeholders;

		//PAUSA
		public EvilGuiImage pausa_image;	
		
		private bool debug;
		
		/// <summary>
		/// Replaces the level, walk, placeholder and characterBehaviours collections with empty
		/// ones, so any earlier entries are gone after a second call while the GameObjects they
		/// listed remain in the scene.
		/// </summary>
		public void Initialize() {
			backToMenu = false;
			prontoAlMassaggio = false;
			
			levelNames = new List<string>();
			levelObjs = new List<GameObject>();
			walkMans = new List<WalkMan>();
			placeholders = new Dictionary<string, Transform>();
			
			
			characterBehaviours = new List<CharacterBehaviour>();
			
			// Without a Clickables child the map stays empty; two children whose names match after
			// upper-casing make Dictionary.Add throw.
			Transform	clickableContainer = transform.FindChild("Clickables");
		myClickables = new Dictionary<string, BoxCollider>();
			if (clickableContainer != null)
				for (int i = 0; i < clickableContainer.childCount; i++)
					myClickables.Add(clickableContainer.GetChild(i).name.ToUpper(), clickableContainer.GetChild(i).GetComponent<BoxCollider>());
			
			initialized = true;
			salvataggioInCorso = false;
			
			// Created only when missing, as on the first call or after UnloadALL; "{0:00000}" pads
			// the total, so 42 shows as "00042".
			if(lblPUNTI == null)
				lblPUNTI = EvilGuiLabel.create("LevelMan.Score", string.Format("{0:00000}", puntiTotali), 0.02f, -0.03f);
			
			
			
			lblPUNTI.setSkin("GAME_Scores");
			lblPUNTI.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			lblPUNTI.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);
			lblPUNTI.setFontSize(0.125f);
			
			//PAUSA
			int	buttonPausaHeight = (int)(Screen.height/8.0f);
			int iconSize = (int)(buttonPausaHeight/8.0f);
			if(pausa_image == null)
			{
				pausa_image = EvilGuiImage.create("Pausa.pausa", Resources.Load("textures/icons/pausa") as Texture, iconSize, Screen.height - buttonPausaHeight, buttonPausaHeight - iconSize, buttonPausaHeight - iconSize,null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Left);
				// Registered only when the image is created, so a reused image keeps a single
				// hPausa handler.
				pausa_image.registerDelegate("onMouseUp", hPausa);
				pausa_image.zorder+=2;
				pausa_image.recalcSizeAndPos();
				pausa_image.Update();
			}
			pausa_image.setAlpha(1.0f);

			if (uppingScore == null)
				uppingScore = EvilGuiLabel.create("LevelMan.uppingscore", string.Empty, 0, -1.45f);
			
			uppingScore.setAlpha(0.0f);
			
			// Score and pause button stay invisible and ignore clicks until ShowScore is called.
			HideScore();
			
			CameraMan.S.stopped = false;
			
		}

		/// <summary>
		/// Saves inputEnabled before clearing it so closeModal restores the earlier value instead
		/// of forcing true.
		/// </summary>
		public void hPausa(Vector3 coords,EvilGuiComponent cmp)
		{
			Debug.Log("PAUSA");
			pause = true;
			savedInputEnabled = inputEnabled;
			inputEnabled = false;
			GuiHelper.modalWindow(CatalogManager.Self["PAUSA"], CatalogManager.Self["TORNAMENU"], new string[] { "si", "no" },
													  new EvilGuiComponent.EvilGuiEvent(tornalAlMenu),
													  new EvilGuiComponent.EvilGuiEvent(closeModal));
		}
		public void closeModal(Vector3 pos, EvilGuiComponent sender)
		{
			pause = false;
			inputEnabled = savedInputEnabled;
			GuiHelper.destroyModal();
		}
		/// <summary>
		/// Unlike closeModal it leaves inputEnabled off; it only closes the dialog, stops sound
		/// effects and raises backToMenu, and no scene change happens here.
		/// </summary>
		public void tornalAlMenu(Vector3 pos, EvilGuiComponent sender)
		{
			pause = false;
			GuiHelper.destroyModal();
			EvilAudioManager.Self.StopAllSfxs();
			Debug.Log("TORNA AL MENU");

			backToMenu = true;
		}

		/// <summary>
		/// Alpha and gatherClicks change together, so the pause button is clickable exactly when
		/// visible; both methods accept a null label or image, as after UnloadALL.
		/// </summary>
		public void ShowScore()
		{
			if (lblPUNTI != null)
				lblPUNTI.setAlpha(1.0f);
			if (pausa_image != null)
			{
				pausa_image.gatherClicks = true;
				pausa_image.setAlpha(1.0f);
			}
		}

		public void HideScore()
		{
			if (lblPUNTI != null)
				lblPUNTI.setAlpha(0.0f);
			if (pausa_image != null)
			{
				Debug.Log("Hide Score");
				pausa_image.gatherClicks = false;
				pausa_image.setAlpha(0.0f);
			}
			
		}
		
		public void HideUppingScore()
		{
			if (uppingScore != null) {
				uppingScore.setAlpha(0.0f);
			}
		}
		
		/// <summary>
		/// Restyles the floating label on every call, starts its rise and fade, then adds _points
		/// to the running total shown by lblPUNTI.
		/// </summary>
		public void AddScore(int _points, string _phrase, Vector3 _worldPos)
		{
			if (uppingScore == null)
				uppingScore = EvilGuiLabel.create("LevelMan.uppingscore",string.Empty,0,	-2);
			
			Vector2 currentSize = new Vector2(Screen.width / 2, Screen.height );
			
			EvilAudioManager.Self.PlaySFX("!batchtaken", "sfx", 0.5f, 0, 0, false);
			
			uppingScore.setSkin("GAME_Scores");
			uppingScore.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			uppingScore.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
			uppingScore.setColor(new Color(1,1,1));
			uppingScore.setFontSize(0.1f);
			uppingScore.setText("+"+_points+" "+_phrase);
			
			uppingScore.setAlpha(0.0f);
			
			uppingScore.y = -0.45f;
			uppingScore.Update();
			uppingScore.recalcSizeAndPos();
			
			// Trace: val runs from -0.45 to 0 over 2 s, so y goes from 0.445 to -0.005; alpha is
			// 1.5 at the start, 0.6 at val -0.225 and reaches 0 at val -0.075, so the label is
			// faded before the easing ends.
			Easing
				.easeFloat(-0.45f, 0, 2, EasingType.InCubic)
				.setOnEasingProgressFloat(
				delegate(Easing es, float val)
				{
					uppingScore.y = -val - 0.005f;
					uppingScore.setAlpha(1.5f - (val+0.45f)*4);
				}
			).setOnEasingComplete(
				delegate()
				{
					uppingScore.setAlpha(0);
				}
			)
				
				;

		// lblPUNTI must already exist here, so Initialize has to run before the first score.
		puntiTotali += _points;
		
		string scoresString = string.Format("{0:00000}", puntiTotali);
			
			lblPUNTI.setText(scoresString);
		
			
		}

		
		/// <summary>
		/// An unknown name makes IndexOf return -1 and levelObjs[-1] throws
		/// ArgumentOutOfRangeException. The player is created on the first activation and reused
		/// afterwards; its WalkMan and position are set before InitializePlayer runs.
		/// </summary>
		public void ActivateLevel(string _levelname, Vector3 _playerPosition, bool _playerDetectCollisions)
		{
			Debug.Log("ActivateLevel: "+_levelname+" "+_playerPosition);
			Lumos.Event("Started_"+_levelname, true);
			Lumos.Event("Player_Played_"+_levelname, false);
			currentLevelID = levelNames.IndexOf(_levelname);
			currentLevelObj = levelObjs[currentLevelID];

			currentLevelName = _levelname;
			
			currentWalkMan = walkMans[currentLevelID];
			
			if (player == null)
				LoadAndInstantiatePlayer();
			
			playerBehaviour = player.GetComponent<PlayerBehaviour>();
			playerBehaviour.SetCurrentWalkman(currentWalkMan);
			player.transform.position = _playerPosition;
			playerBehaviour.InitializePlayer(_playerDetectCollisions);
			
			CameraMan.S.AttachToScene(_levelname);
			
			if (player != null)
				CameraMan.S.SetTargetToFollow(player.transform);
			else
			{
				CameraMan.S.SetCameraSize(6.2f);
				CameraMan.S.SetTargetToFollow(GetPlaceholderTransform("#CAMERALOOKAT"));
			}
			
			
			// Characters already added are moved onto the new level's WalkMan.
			foreach (CharacterBehaviour behaviour in characterBehaviours)
				behaviour.SetCurrentWalkman(currentWalkMan);
			
		}

		/// <summary>
		/// The prefab needs a Graphics child with a MovieClipBehaviour and a CharacterBehaviour on
		/// its root. This overload always passes true as the second Initialize argument, and
		/// zOffset takes the spawn z. The returned index addresses all four character lists.
		/// </summary>
		public int AddCharacter(string _characterName, Vector3 _position, bool _needPathFinder)
		{
			GameObject	tmpObj = ResourceManager.loadGameObject(_characterName);
			
		GameObject	thisCharacter = Instantiate(tmpObj, _position,Quaternion.identity) as GameObject;
			
			charactersName.Add(_characterName);
			charactersObjs.Add(thisCharacter);
			
			Transform	graphicsTransform = thisCharacter.transform.FindChild("Graphics");
			MovieClipBehaviour	tmpMCB = graphicsTransform.GetComponent<MovieClipBehaviour>();
			
			charactersMCB.Add(tmpMCB);
			
			characterBehaviours.Add(thisCharacter.GetComponent<CharacterBehaviour>());
			characterBehaviours[characterBehaviours.Count-1].SetCurrentWalkman(currentWalkMan);
			characterBehaviours[characterBehaviours.Count-1].zOffset = _position.z;
			
			characterBehaviours[characterBehaviours.Count-1].Initialize(_needPathFinder, true);
			
			return charactersName.Count - 1;			
		}
		
		/// <summary>
		/// Same as the three-argument overload except that _useDepthMapForZ is forwarded to
		/// Initialize.
		/// </summary>
		public int AddCharacter(string _characterName, Vector3 _position, bool _needPathFinder, bool _useDepthMapForZ)
		{
			GameObject	tmpObj = ResourceManager.loadGameObject(_characterName);
			
		GameObject	thisCharacter = Instantiate(tmpObj, _position,Quaternion.identity) as GameObject;
			
			charactersName.Add(_characterName);
			charactersObjs.Add(thisCharacter);
			
			Transform	graphicsTransform = thisCharacter.transform.FindChild("Graphics");
			MovieClipBehaviour	tmpMCB = graphicsTransform.GetComponent<MovieClipBehaviour>();
			
			charactersMCB.Add(tmpMCB);
			
			characterBehaviours.Add(thisCharacter.GetComponent<CharacterBehaviour>());
			characterBehaviours[characterBehaviours.Count-1].SetCurrentWalkman(currentWalkMan);
			characterBehaviours[characterBehaviours.Count-1].zOffset = _position.z;
			
			characterBehaviours[characterBehaviours.Count-1].Initialize(_needPathFinder, _useDepthMapForZ);
			
			return charactersName.Count - 1;			
		}

		/// <summary>
		/// Problems are only logged, and execution continues; a missing prefab, Graphics child or
		/// ObjectBehaviour therefore still ends at the next dereference. Initialize receives the
		/// name as given, while objectsName stores it upper-cased.
		/// </summary>
		public int AddObject(string _objectName, Vector3 _position)
		{

			GameObject	tmpObj = ResourceManager.loadGameObject(_objectName);
			if (tmpObj == null)
				Debug.LogError("LevelMan.AddObject: file not found "+_objectName);

			GameObject thisObject = Instantiate(tmpObj, _position, Quaternion.identity) as GameObject;
			
			if (thisObject == null)
				Debug.LogError("AddObject "+_objectName+" ERROR");
			
			objectsName.Add(_objectName.ToUpper());
			objectsObjs.Add(thisObject);
			
			Transform	graphicsTransform = thisObject.transform.FindChild("Graphics");
			if (graphicsTransform == null)
				Debug.LogError("AddObject "+_objectName+" Graphics not found");
			
			MovieClipBehaviour	tmpMCB = graphicsTransform.GetComponent<MovieClipBehaviour>();
			if (tmpMCB == null)
				Debug.LogError("AddObject "+_objectName+" MovieClipBehaviour not found");
			
			objectsMCB.Add(tmpMCB);

			ObjectBehaviour	tmpBehaviour = thisObject.GetComponent<ObjectBehaviour>();
			if (tmpBehaviour == null)
				Debug.Log("LevelMan.AddObject: ObjectBehaviour missing in "+_objectName);
			
			objectBehaviours.Add(tmpBehaviour);
			objectBehaviours[objectBehaviours.Count-1].Initialize(_objectName);
			objectBehaviours[objectBehaviours.Count-1].myMCB = tmpMCB;
			
			return objectsName.Count - 1;
		}
		
		/// <summary>
		/// Only the GameObject is destroyed; list entries stay, so other objects keep their IDs
		/// while this ID now points at a destroyed object.
		/// </summary>
		public void DestroyObject(int _objectID)
		{
			Destroy(objectsObjs[_objectID]);
		}

		/// <summary>
		/// Jumps the object's movie clip to the label _anim and plays from there.
		/// </summary>
		public void ObjectPlayAnim(int _objectID, string _anim)
		{
			Debug.Log("ObjectPlayAnim:  "+objectsName[_objectID]+" "+_anim);
			objectsMCB[_objectID].movieClip.gotoAndPlay(_anim);
		}
		
		/// <summary>
		/// Spawns the prefab at the origin; ActivateLevel then moves it to the requested position.
		/// </summary>
		public void LoadAndInstantiatePlayer()
		{
			Object	tmpObj = Resources.Load("PLAYER");
			player = Instantiate(tmpObj, Vector3.zero, Quaternion.identity) as GameObject;
		}

  	/// <summary>
  	/// Renaming drops the "(Clone)" suffix Instantiate adds. When a map flag is true, the matching
  	/// "#depthmap" or "#walkmap" child must exist, or FindChild returns null and .gameObject
  	/// throws.
  	/// </summary>
  	public void LoadAndAddLevel(string _sceneName, bool _needDepthMap, bool _needWalkMap) {
			Object	tmpObj = Resources.Load(_sceneName);
			
			GameObject	thisLevelObj = Instantiate(tmpObj) as GameObject;
			thisLevelObj.name = _sceneName;
			
			levelNames.Add(_sceneName);
			levelObjs.Add(thisLevelObj);
			
			WalkMan	thisWalkMan = new WalkMan();
			walkMans.Add(thisWalkMan);
			if (_needDepthMap)
				thisWalkMan.LoadDepthmap(thisLevelObj.transform.FindChild("#depthmap").gameObject);
			if (_needWalkMap)
				thisWalkMan.LoadWalkmap(thisLevelObj.transform.FindChild("#walkmap").gameObject);
			
			
			// Every other "#" child becomes a placeholder; a name already added by this or an
			// earlier level makes Dictionary.Add throw.
			for (int i = 0; i < thisLevelObj.transform.childCount; i++) {
				Transform thisChild = thisLevelObj.transform.GetChild(i);
				if (thisChild.name.StartsWith("#") && thisChild.name != "#depthmap" && thisChild.name != "#extents" && thisChild.name != "#walkmap")
					placeholders.Add(thisChild.name.ToUpper(), thisChild);
			}
  	}
		
		/// <summary>
		/// Lookup is case-insensitive because both the stored keys and the query are upper-cased;
		/// returns null when absent.
		/// </summary>
		public Transform GetPlaceholderTransform(string _name)
		{
			Transform t = null;
			placeholders.TryGetValue(_name.ToUpper(), out t);
			return t;
		}
		
		/// <summary>
		/// A missing name returns (0, 0, 0), which matches a real placeholder at the origin.
		/// </summary>
		public Vector3 GetPlaceholderPos(string _name)
		{
			Transform t = null;
			placeholders.TryGetValue(_name.ToUpper(), out t);
			if (t != null)
				return t.position;
			
			return new Vector3(0, 0, 0);
		}
		
		
		/// <summary>
		/// Copies the positions in path order into the array given to CRSpline; an empty list gives
		/// an empty array.
		/// </summary>
		public CRSpline PathToSpline(List<Transform> _path)
		{
			Vector3[]	thisPosVector = new Vector3[_path.Count];
			
			for (int i=0; i<_path.Count; i++)
				thisPosVector[i] = _path[i].position;
			
			return new CRSpline(thisPosVector);
		}
		
		/// <summary>
		/// Stops the music, freezes the camera, spawns the five icons in shuffled slots below the
		/// view, resets both sequences and eases the icons up into place.
		/// </summary>
		public void StartScenettaSalvataggio(int _signAnim)
		{
			CameraMan.S.SetCameraSize(6);
			
			
			
			EvilAudioManager.Self.SetMusicFadeTime(3);
			EvilAudioManager.Self.StopMusic();
			EvilAudioManager.Self.StopSfx("PartitaAperto");
			
			inputEnabledGUI=true;
			
			signAnim = _signAnim;
			CameraMan.S.stopped = true;
			salvataggioInCorso = true;
			
			float leftEdge = CameraMan.S.myCam.ViewportToWorldPoint(new Vector3(0.0f, 0.5f, 0.0f)).x;
			float rightEdge = CameraMan.S.myCam.ViewportToWorldPoint(new Vector3(1.0f, 0.5f, 0.0f)).x;
			float yW= CameraMan.S.myCam.ViewportToWorldPoint(new Vector3(0.5f, 0.75f, 0.0f)).y;
			float zW = 0;
			// The width is split into six steps and the icons take the five inner marks: a
			// 12-unit-wide view gives step 2 and x positions at leftEdge plus 2, 4, 6, 8 and 10.
			float step = (rightEdge - leftEdge)/(1+5);
			
			Vector3 lastCoord = new Vector3(leftEdge, yW-20.0f, zW+(-25.0f));
			Vector3 oneStepX = new Vector3(step, 0, 0);
			Debug.Log("LEFT= "+leftEdge+" RIGHT="+rightEdge+" STEP= "+step);
			lastCoord += oneStepX;
			List<Vector3> homeCoords = new List<Vector3>();
			homeCoords.Add(lastCoord);
			lastCoord += oneStepX;
			homeCoords.Add(lastCoord);
			lastCoord += oneStepX;
			homeCoords.Add(lastCoord);
			lastCoord += oneStepX;
			homeCoords.Add(lastCoord);
			lastCoord += oneStepX;
			homeCoords.Add(lastCoord);
			
			List<Vector3> mixedCoords = new List<Vector3>();
			// Draws each remaining slot at random and removes it, so every icon gets a different
			// slot.
			for (int i = 0; i < 5; i++) {
				int pp = UnityEngine.Random.Range(0, homeCoords.Count);
				mixedCoords.Add(homeCoords[pp]);
				homeCoords.RemoveAt(pp);
			}
			
			infartoIcona01ID = AddObject("object_INFARTOICONA01", mixedCoords[0]);
			infartoIcona02ID = AddObject("object_INFARTOICONA02", mixedCoords[1]);
			infartoIcona03ID = AddObject("object_INFARTOICONA03", mixedCoords[2]);
			infartoIcona04ID = AddObject("object_INFARTOICONA04", mixedCoords[3]);
			infartoIcona05ID = AddObject("object_INFARTOICONA05", mixedCoords[4]);
			
			sequenzaCorrente.Clear();
			sequenzaGiusta = new List<string>();
			sequenzaGiusta.Add("1");
			sequenzaGiusta.Add("2");
			sequenzaGiusta.Add("4");
			sequenzaGiusta.Add("3");
			sequenzaGiusta.Add("5");
			
			// val eases from -20 to 0 and y = yW + val * factor, so icon 1 starts 16 units below
			// yW and icon 5 starts 24 below; all end at yW, keeping their x.
			Easing.easeFloat(-20, 0, 2.5f, EasingType.OutElasticSmall).setOnEasingProgressFloat(
				delegate(Easing es, float val)
				{
					objectsObjs[infartoIcona01ID].transform.position = new Vector3(objectsObjs[infartoIcona01ID].transform.position.x, yW + (val*0.8f), -25.0f);
					objectsObjs[infartoIcona02ID].transform.position = new Vector3(objectsObjs[infartoIcona02ID].transform.position.x, yW + (val*0.9f), -25.0f);
					objectsObjs[infartoIcona03ID].transform.position = new Vector3(objectsObjs[infartoIcona03ID].transform.position.x, yW + (val*1.0f), -25.0f);
					objectsObjs[infartoIcona04ID].transform.position = new Vector3(objectsObjs[infartoIcona04ID].transform.position.x, yW + (val*1.1f), -25.0f);
					objectsObjs[infartoIcona05ID].transform.position = new Vector3(objectsObjs[infartoIcona05ID].transform.position.x, yW + (val*1.2f), -25.0f);
				}
				);
				
				
		}

		/// <summary>
		/// Destroys all levels, characters, objects and the player, empties every list and the
		/// placeholder map, and releases the GUI so the next Initialize starts fresh.
		/// </summary>
		public void UnloadALL()
		{
			foreach (GameObject levelOBJ in levelObjs)
				Destroy(levelOBJ);
			
			foreach (GameObject character in charactersObjs)
				Destroy(character);
			
			foreach (GameObject objectOBJ in objectsObjs)
				Destroy(objectOBJ);
			
			placeholders.Clear();
			
			if (playerBehaviour != null)
			{
				playerBehaviour.StopAllCoroutines();
				Destroy(playerBehaviour);
			}
			if (player != null)
				Destroy(player);
			
			levelNames.Clear();
			levelObjs.Clear();
			walkMans.Clear();
			// -1 marks that no level is active.
			currentLevelID = -1;
			
			// uppingScore must still be non-null here, since it is used before being nulled below.
			uppingScore.setAlpha(0.0f);
			uppingScore.setText(string.Empty);
			
			Destroy(uppingScore);
			
			objectsMCB.Clear();
			objectsName.Clear();
			objectsObjs.Clear();
			objectBehaviours.Clear();
			charactersMCB.Clear();
			charactersName.Clear();
			charactersObjs.Clear();
			characterBehaviours.Clear();
			
			// Removing every easing stops pending delegates that would index the object lists just
			// emptied.
			EasingManager.removeAllEasings();

			// The names match the prefixes used when the score labels and pause image were
			// created; the fields are nulled so Initialize recreates them.
			EvilGui.Self.destroyGui("LevelMan");
			EvilGui.Self.destroyGui("Pausa");
			lblPUNTI = null;
			uppingScore = null;
			pausa_image = null;
			
			Resources.UnloadUnusedAssets();
		}

		//SCENETTA PER SALVATAGGIO DATI	
		void UpdateSalvataggio()
		{
			if (clicked)
			{
				clicked = false;
				for (int i = 0; i < clickablesClicked.Count; i++) {
				string thisClk = clickablesClicked[i];
					if (thisClk.ToUpper().Contains("INFARTOICONA"))
					{
						string digit = thisClk.Substring(thisClk.Length - 1, 1);
						Debug.Log("ICONA0"+digit);
						string SfxName = "ICONA-0";
													switch (digit) {
						case "1":
							SfxName += "1"; break;
						case "2":
							SfxName += "2"; break;
						case "3":
							SfxName += "4"; break;
						case "4":
							SfxName += "3"; break;
						case "5":
							SfxName += "5"; break;
						default:
							break;
						}
								
						sequenzaCorrente.Add(digit);
						EvilAudioManager.Self.PlaySFX(SfxName, "sfx", 1, 0, 0, false);
						CheckSequenza(SfxName, signAnim);

					}
				} //for
				clickablesClicked.Clear();
			}
		}
		
		/// <summary>
		/// Compares the clicked prefix with sequenzaGiusta. A match scores 10 and pulses the icon;
		/// a full match adds 100 and ends after 2 s. A mismatch shakes the icons and clears the
		/// clicks.
		/// </summary>
		public void CheckSequenza(string _anim, int _signAnim)
		{
			if (exitingFromLevel)
				return;
			bool sequenzaOK = true;
			// Prefix check: clicks 1, 2, 3 against 1, 2, 4 fail at index 2.
			for (int i = 0; i<sequenzaCorrente.Count; i++)
				if (sequenzaCorrente[i] != sequenzaGiusta[i])
					sequenzaOK = false;
			string digit = string.Empty;
			if (sequenzaOK) {
				playerBehaviour.PlayAnim(_anim, _signAnim, false);
				inputEnabled = false;
				inputEnabledGUI = false;
				// The last clicked digit selects which icon pulses; targetID stays -1 only for a
				// digit outside 1 to 5.
				digit = sequenzaCorrente[sequenzaCorrente.Count - 1];
				int targetID = -1;
				switch (digit)
				{
					case "1":targetID = infartoIcona01ID;break;
					case "2":targetID = infartoIcona02ID;break;
					case "3":targetID = infartoIcona03ID;break;
					case "4":targetID = infartoIcona04ID;break;
					case "5":targetID = infartoIcona05ID;break;
				
				default:break;
				}
				AddScore(10,CatalogManager.Self["ICONA0"+digit], player.transform.position);
				// Scale eases from 1.5 to 1 over 2 s; both input flags return only when it
				// completes.
				Easing.easeFloat(1.5f, 1.0f, 2.0f, EasingType.InElasticSmall).
					setOnEasingProgressFloat(
				delegate(Easing es, float val) {
					objectsObjs[targetID].transform.localScale = new Vector3(val, val, 1.0f);
				}
				).setOnEasingComplete(
				delegate() {
					inputEnabled = true;
				inputEnabledGUI = true;
				}
				);
				
			}
			// On the fifth correct click this block runs after the one above, so that click earns
			// 10 + 100 = 110 points. The linear easing from 0 to 10 serves only as a 2 s timer.
			if (sequenzaOK && sequenzaCorrente.Count >= 5)
			{
				AddScore(100, CatalogManager.Self["SEQCORRETTA"], player.transform.position);
				Debug.Log("EVVAI");
				Easing.easeFloat(0f, 10.0f, 2.0f, EasingType.Linear).setOnEasingComplete(
				delegate() {
						prontoAlMassaggio = true;
					salvataggioInCorso = false;
					exitingFromLevel = true;
				}
				);
				
				
			}
			// A wrong click blocks input, plays the failure animation and sounds, and empties the
			// sequence so the next round starts over from the first digit.
			if (sequenzaCorrente.Count > 0 && !sequenzaOK)
			{
				playerBehaviour.PlayAnim("RIANIMAZIONE-Facepalm", _signAnim, false);
				EvilAudioManager.Self.PlaySFX("tastosbagliato", "sfx", 1, 0, 0, false);
				EvilAudioManager.Self.PlaySFX("eroeFail3", "sfx", 1, 0, 0, false);
				inputEnabled = false;
				inputEnabledGUI = false;
				Debug.Log("DA RIFARE");
				sequenzaCorrente.Clear();
				// Positions are captured before shaking so the icons can be put back exactly.
				List<Vector3> origPos = new List<Vector3>();
				origPos.Add(objectsObjs[infartoIcona01ID].transform.position);
				origPos.Add(objectsObjs[infartoIcona02ID].transform.position);
				origPos.Add(objectsObjs[infartoIcona03ID].transform.position);
				origPos.Add(objectsObjs[infartoIcona04ID].transform.position);
				origPos.Add(objectsObjs[infartoIcona05ID].transform.position);
				// The shake amplitude falls linearly from 1 to 0 over 1.5 s, each icon jittering
				// by a random offset within plus or minus val on x and y.
				Easing.easeFloat(1f, 0, 1.5f, EasingType.Linear).
				setOnEasingProgressFloat(
				delegate(Easing es, float val) {
					for (int i = 0; i < 5; i++)
					{
					float dist = val;//the distance scaled

					objectsObjs[infartoIcona01ID].transform.position = origPos[0] + new Vector3(UnityEngine.Random.Range(-dist, dist),UnityEngine.Random.Range(-dist, dist), 0.0f);
					objectsObjs[infartoIcona02ID].transform.position = origPos[1] + new Vector3(UnityEngine.Random.Range(-dist, dist),UnityEngine.Random.Range(-dist, dist), 0.0f);
					objectsObjs[infartoIcona03ID].transform.position = origPos[2] + new Vector3(UnityEngine.Random.Range(-dist, dist),UnityEngine.Random.Range(-dist, dist), 0.0f);
					objectsObjs[infartoIcona04ID].transform.position = origPos[3] + new Vector3(UnityEngine.Random.Range(-dist, dist),UnityEngine.Random.Range(-dist, dist), 0.0f);
					objectsObjs[infartoIcona05ID].transform.position = origPos[4] + new Vector3(UnityEngine.Random.Range(-dist, dist),UnityEngine.Random.Range(-dist, dist), 0.0f);
					}
				}
				)
					.setOnEasingComplete(
				delegate() {
					// Puts every icon back at its captured position, then input returns.
					for (int i = 0; i < 5; i++)
					{
					objectsObjs[infartoIcona01ID].transform.position = origPos[0];
					objectsObjs[infartoIcona02ID].transform.position = origPos[1];
					objectsObjs[infartoIcona03ID].transform.position = origPos[2];
					objectsObjs[infartoIcona04ID].transform.position = origPos[3];
					objectsObjs[infartoIcona05ID].transform.position = origPos[4];
					}
					inputEnabled = true;
				inputEnabledGUI = true;
				}
				)
					;

				
			}
		}
		
    
		// Update is called once per frame
		void Update() {
			
			// Nothing runs without a camera to cast click rays from, or once the level is being
			// left.
			if (CameraMan.S.myCam == null)
				return;
			
			if (exitingFromLevel)
				return;

			// pressed mirrors whether the left button is held this frame.
			if(Input.GetMouseButton(0))
			{
				pressed = true;
			}else{
				pressed = false;
			}
			
			// Only the press frame casts a ray; RaycastAll returns every collider along it, and
			// duplicate names are skipped.
			if (Input.GetMouseButtonDown(0))
			{
				if (inputEnabled || inputEnabledGUI)
				{
					clickablesClicked.Clear();
					
					clicked = true;
					Ray ray = CameraMan.S.myCam.ScreenPointToRay(Input.mousePosition);
					
					RaycastHit[] hits = Physics.RaycastAll(ray);
					
					foreach (RaycastHit hit in hits)
					{
						string nome = hit.collider.name;
						if (clickablesClicked.IndexOf(nome)<0)
							clickablesClicked.Add(nome);
					}
				}
			}
			
			// Click handling for the icon sequence runs only while salvataggioInCorso is set.
			if (salvataggioInCorso)
				UpdateSalvataggio();
		}
}
