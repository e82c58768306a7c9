/*
 * Runs LevelMan and the level states on the booted main scene, with prefabs and objects built in
 * code in place of the level assets. Clicks go through Program.Do at screen points computed from
 * world positions. Prefab, Thing and WalkLevel make the placeholders, blueprints, behaviours,
 * clips, clickables and walkmaps that a state looks up when it enters. Scena2 enters SCENA2 and
 * collects any logged exception in thrown. The tests check the score, the icon sequence, the pause
 * and finale menus, camera limits and each scene's own state fields.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// LevelMan's score, clickables, the icon sequence and the pause modal; the level states from
// their onStateEnter. On the main scene, with the objects that the level prefabs would bring built here.
public class LevelTests {
	/// <summary>
	/// Texts looked up by key, compared with what the GUI shows.
	/// </summary>
	static readonly CatalogManager c = CatalogManager.Self;

	static LevelMan Level() {
		// Boots the main scene on a newly made data path, then adds LevelMan and lets it run 0.1
		// s.
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		LevelMan lm = new GameObject("#LevelMan").AddComponent<LevelMan>();
		MainSceneRun.Wait(0.1f);
		return lm;
	}

	/// <summary>
	/// Looks up a GUI component by id and reads its text as a label.
	/// </summary>
	static string Text(string id) { return ((EvilGuiLabel)MainSceneRun.Gui(id)).text; }

	[Fact]
	public void AddScoreAddsToTheTotalAndTheScoreLabel() {
		LevelMan lm = Level();
		// The score label is padded to five digits.
		Assert.Equal("00000", Text("LevelMan.Score"));
		lm.AddScore(10, "BRAVO", Vector3.zero);
		lm.AddScore(5, "OK", Vector3.zero);
		Assert.Equal(15, lm.puntiTotali);
		Assert.Equal("00015", Text("LevelMan.Score"));
		// uppingScore shows only the latest gain, together with its word.
		Assert.Equal("+5 OK", lm.uppingScore.text);
	}

	static void ClickIcon(LevelMan lm, int icon) {
		Vector3 s = Camera.main.WorldToScreenPoint(lm.objectsObjs[icon - 1].transform.position);
		// Sends a click command at the icon's screen point, then waits 2.1 s for the answer to
		// play out.
		Program.Do("click " + (int)s.x + " " + (int)s.y);
		MainSceneRun.Wait(2.1f);
	}

	[Fact]
	public void IconsClickedByRaycastScoreTheRightOrderAndResetOnAWrongOne() {
		LevelMan lm = Level();
		GameObject player = new GameObject("PLAYER");
		lm.player = player;
		lm.playerBehaviour = player.AddComponent<PlayerBehaviour>();
		lm.playerBehaviour.myMCB = player.AddComponent<MovieClipBehaviour>();
		for (int i = 1; i <= 5; i++) {
			GameObject icon = new GameObject("INFARTOICONA0" + i);
			// The icons stand at x −4, −2, 0, 2 and 4.
			icon.transform.position = new Vector3(i * 2 - 6, 0, 0);
			icon.AddComponent<BoxCollider>();
			lm.objectsObjs.Add(icon);
		}
		lm.infartoIcona01ID = 0; lm.infartoIcona02ID = 1; lm.infartoIcona03ID = 2; lm.infartoIcona04ID = 3; lm.infartoIcona05ID = 4;
		// The right order puts icon 4 before icon 3.
		lm.sequenzaGiusta = new List<string> { "1", "2", "4", "3", "5" };
		lm.salvataggioInCorso = true;

		ClickIcon(lm, 1);
		ClickIcon(lm, 2);
		// Two right clicks score 10 each.
		Assert.Equal(20, lm.puntiTotali);
		Assert.Equal("ICONA-02", lm.playerBehaviour.currentAnim);
		ClickIcon(lm, 3);
		// Clicking icon 3 where 4 was expected empties the current sequence, plays the facepalm
		// and scores nothing.
		Assert.Empty(lm.sequenzaCorrente);
		Assert.Equal("RIANIMAZIONE-Facepalm", lm.playerBehaviour.currentAnim);
		Assert.Equal(20, lm.puntiTotali);
		foreach (int icon in new int[] { 1, 2, 4, 3, 5 }) ClickIcon(lm, icon);
		// The full order brings 150 more on top of the earlier 20.
		Assert.Equal(170, lm.puntiTotali);
		Assert.Equal("00170", Text("LevelMan.Score"));
		Assert.True(lm.prontoAlMassaggio);
		Assert.False(lm.salvataggioInCorso);
		// the rescue scene started again on this LevelMan, as a level entering it does
		lm.exitingFromLevel = false;
		// The rescue scene looks up an object for each icon, so one is made per icon with its
		// clickable.
		for (int i = 1; i <= 5; i++) Thing<ObjectBehaviour>("object_INFARTOICONA0" + i, "INFARTOICONA0" + i);
		lm.StartScenettaSalvataggio(1);
		MainSceneRun.Wait(2.5f);
		// ClickIcon indexes objectsObjs with icon − 1, so adding 1 to the ID clicks the object at
		// that ID.
		ClickIcon(lm, lm.infartoIcona01ID + 1);
		Assert.Equal(180, lm.puntiTotali);
	}

	[Fact]
	public void PauseIconModalNoResumesYesGoesBackToTheMenu() {
		LevelMan lm = Level();
		lm.ShowScore();
		MainSceneRun.Click("Pausa.pausa");
		Assert.True(lm.pause);
		Assert.False(lm.inputEnabled);
		Assert.Equal(c["PAUSA"], Text("Modal.title"));
		// label1 is the "no" button, which resumes the game and re-enables input.
		MainSceneRun.Click("Modal.label1");
		Assert.False(lm.pause);
		Assert.True(lm.inputEnabled);
		Assert.Null(MainSceneRun.Gui("Modal.title"));
		Assert.False(lm.backToMenu);
		MainSceneRun.Click("Pausa.pausa");
		// label0 is "yes", which sets backToMenu.
		MainSceneRun.Click("Modal.label0");
		Assert.False(lm.pause);
		Assert.True(lm.backToMenu);
	}
	[Fact]
	public void ActivatedLevelGivesThePlayerItsWalkmapAndKeepsTheCameraInsideTheScene() {
		LevelMan lm = Level();
		GameObject scene = new GameObject("SCENA");
		GameObject ext = new GameObject("#extents");
		ext.transform.parent = scene.transform;
		// The extents span x from 5 to 45 and y from 0 to 20.
		ext.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(new Vector3(25, 10, 0), new Vector3(40, 20, 0)) };
		ext.AddComponent<MeshRenderer>();
		lm.levelNames.Add("SCENA");
		lm.levelObjs.Add(scene);
		// A 10 × 3 walkmap built from rows of dots.
		lm.walkMans.Add(WalkingTests.Walkman(new string[] { "..........", "..........", ".........." }, 0f));
		GameObject player = new GameObject("PLAYER");
		new GameObject("Graphics").transform.parent = player.transform;
		player.transform.FindChild("Graphics").gameObject.AddComponent<MovieClipBehaviour>();
		player.AddComponent<PlayerBehaviour>();
		lm.player = player;
		lm.ActivateLevel("SCENA", new Vector3(2, 1, 0), false);
		lm.playerBehaviour.FindPathWorldSpace(new Vector3(9, 1, 0), "ARRIVED", true, false);
		MainSceneRun.Wait(1f);
		Assert.Equal("ARRIVED", lm.playerBehaviour.onWalkFinished);
		Camera cam = Camera.main;
		float halfWidth = cam.orthographicSize * cam.aspect;
		// Near the left edge, the camera centre is held at 5 + half its view width so the view
		// stays within x ≥ 5. Likewise, y stays orthographicSize above the bottom edge at 0.
		Assert.Equal(5 + halfWidth, cam.transform.position.x, 3);
		Assert.Equal(cam.orthographicSize, cam.transform.position.y, 3);
	}

	[Fact]
	public void ALevelLoadedAfterUnloadAllWalksOnItsOwnWalkmap() {
		LevelMan lm = Level();
		Thing<PlayerBehaviour>("PLAYER");
		WalkLevel("CASA01");
		WalkLevel("CASA02");
		lm.LoadAndAddLevel("CASA01", true, true);
		lm.UnloadALL();
		lm.LoadAndAddLevel("CASA02", true, true);
		lm.ActivateLevel("CASA02", Vector3.zero, false);
		// After UnloadALL, the active walkmap is the last one added, for CASA02, and not one left
		// over from CASA01.
		Assert.Same(lm.walkMans[lm.walkMans.Count - 1], lm.currentWalkMan);
	}

	static GameObject Child(GameObject parent, string name) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g;
	}

	// A prefab that a level state loads, with the named children: a level, PLAYER or #LevelMan is its blank
	// placeholder in tests/Data/Resources, a character or an object a blueprint.
	static GameObject Prefab(string name, params string[] children) {
		// Uses a resource of that name if there is one. Otherwise it makes an empty object and
		// stores it as the blueprint under that name.
		GameObject p = Resources.Load(name) as GameObject ?? (ResourceManager.gameObjectsBlueprints[name] = new GameObject(name));
		foreach (string n in children) Child(p, n);
		return p;
	}

	// PLAYER, a character or an object: its behaviour, its clip under Graphics, the named clickables
	static void Thing<T>(string name, params string[] clickables) where T : Component {
		GameObject p = Prefab(name), box = Child(p, "Clickables");
		MovieClipBehaviour clip = Child(p, "Graphics").AddComponent<MovieClipBehaviour>();
		// Only behaviours that are CharacterBehaviour get the clip as myMCB.
		if (p.AddComponent<T>() is CharacterBehaviour cb) cb.myMCB = clip;
		// Each clickable gets a BoxCollider so raycast clicks can hit it.
		foreach (string n in clickables) Child(box, n).AddComponent<BoxCollider>();
	}

	// a level with a walkmap and a depth map
	static void WalkLevel(string name, params string[] placeholders) {
		GameObject p = Prefab(name, placeholders);
		// The same 12 × 6 rows of dots serve as both the walkmap and the depth map.
		string[] open = { "............", "............", "............", "............", "............", "............" };
		WalkingTests.Plane("#walkmap", WalkingTests.Map(open)).transform.parent = p.transform;
		WalkingTests.Plane("#depthmap", WalkingTests.Map(open)).transform.parent = p.transform;
	}

	// presses at the massage point, world (-6, 0), when the heart monitor shows that frame
	static void Press(pumpkin.display.MovieClip monitor, int frame) {
		// Steps up to 100 frames waiting for the monitor to reach the frame, then clicks whether
		// or not it got there.
		for (int n = 0; n < 100 && monitor.getCurrentFrame() != frame; n++) Frames.Step(Program.FrameTime);
		Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(-6, 0, 0));
		Program.Do("click " + (int)s.x + " " + (int)s.y);
	}

	[Fact]
	public void MassaggioCountsCompressionsOnTheMonitorsBeatsOnTheBarAndEnoughLeadToTheFinale() {
		LevelMan lm = Level();
		Thing<PlayerBehaviour>("PLAYER");
		foreach (string o in new string[] { "MANINE", "BACKANIMRIANIMAZIONE", "BARRA" }) Thing<ObjectBehaviour>("object_" + o);
		Child(Prefab("RIANIMAZIONE"), "#MASSAGEPOINT").transform.position = new Vector3(-6, 0, 0);
		lm.UnloadALL();	// as a level leaves in the frame that MASSAGGIO enters
		EvilGameManager.Self.gameStates.changeToState("MASSAGGIO");
		// objectsMCB[1] and objectsMCB[2] are taken as the monitor and the bar.
		pumpkin.display.MovieClip monitor = lm.objectsMCB[1].movieClip, bar = lm.objectsMCB[2].movieClip;
		Press(monitor, 56);
		// A press at monitor frame 56 moves the bar to frame 11 and scores 10.
		Assert.Equal(11, bar.getCurrentFrame());
		Assert.Equal("00010", Text("LevelMan.Score"));
		Assert.NotNull(MainSceneRun.Gui("Pausa.pausa"));
		Press(monitor, 63);
		// A press at frame 63 drops the bar back to frame 0.
		Assert.Equal(0, bar.getCurrentFrame());
		int[] beats = { 55, 58, 68, 71, 81, 84 };
		// Presses cycle through these frames, at most 30 of them, until the FINALE menu appears.
		for (int i = 0; i < 30 && MainSceneRun.Gui("FINALE.menu") == null; i++) Press(monitor, beats[i % 6]);
		Assert.NotNull(MainSceneRun.Gui("FINALE.menu"));
	}

	[Fact]
	public void FinaleAddsTheLevelsBonusAndItsForwardIconLeadsToLevelSelection() {
		LevelMan lm = Level();
		Thing<PlayerBehaviour>("PLAYER");
		Prefab("CAMPETTO_FINALE", "#FINALESCENA");
		Thing<ObjectBehaviour>("object_PLAYER");
		lm.scenaPrecedente = "01";
		State_Game_FINALE s = new State_Game_FINALE();
		EvilGameManager.Self.gameStates.addState(s, "FINALE");
		EvilGameManager.Self.gameStates.changeToState("FINALE");
		MainSceneRun.Wait(0.1f);
		// Entering FINALE after scene "01" puts 100 on the score.
		Assert.Equal("00100", Text("LevelMan.Score"));
		s.facebookShare();
		// The caption is a private static field read by reflection. It must be the IM_PLAYING text
		// filled with level 1's name.
		Assert.Equal(string.Format(c["IM_PLAYING"], c["NOMELIV1"]), typeof(FacebookMB).GetField("caption", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		MainSceneRun.Click("FINALE.menu");
		// The forward icon leads to level selection, whose first button now exists.
		Assert.NotNull(MainSceneRun.Gui("LevelSelection.btn1"));
	}

	[Fact]
	public void Scena1StartsWithTheCrispsNotClickableAndTheRefereeSetUpByItsOwnInitialize() {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		// #LevelMan comes as a prefab and gets its LevelMan here, unlike in Level().
		Prefab("#LevelMan").AddComponent<LevelMan>();
		Thing<PlayerBehaviour>("PLAYER");
		WalkLevel("CAMPETTO", "#START", "#TRAVE");
		foreach (string n in "RAGAZZINA FICO MAESTRA CANEPORTIERE BIDELLO CALCIATORE".Split(' ')) Thing<CharacterBehaviour>("character_" + n);
		Thing<CharacterBehaviour>("character_NERD", "c_Patatine");
		Thing<ArbitroBehaviour>("character_ARBITRO", "c_Arbitro");
		foreach (string n in "BALL DENTE TRAVE PATATINA BARRAPIEGATA".Split(' ')) Thing<ObjectBehaviour>("object_" + n);
		EvilGameManager.Self.gameStates.changeToState("SCENA1");
		LevelMan lm = LevelMan.S;
		// At the start, the crisps' clickable exists but is disabled, while the referee's
		// c_Arbitro is registered.
		Assert.False(lm.characterBehaviours[3].myClickables["C_PATATINE"].enabled);
		Assert.True(lm.characterBehaviours[5].myClickables.ContainsKey("c_Arbitro"));
	}

	[Fact]
	public void Scena3DeskClickedWalksToItsAccessPointAndSits() {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		Prefab("#LevelMan").AddComponent<LevelMan>();
		Thing<PlayerBehaviour>("PLAYER");
		WalkLevel("SCUOLA01", "#START", "#ACESSOALBANCO", "#BANCO06");
		WalkLevel("SCUOLA02");
		GameObject scuola = Prefab("SCUOLA01");
		scuola.transform.FindChild("#START").position = new Vector3(2, 2, 0);
		scuola.transform.FindChild("#ACESSOALBANCO").position = new Vector3(8, 3, 0);
		scuola.transform.FindChild("#BANCO06").position = new Vector3(10, 4, 0);
		Thing<CharacterBehaviour>("character_MAESTRA");
		Thing<CharacterBehaviour>("character_BIDELLO");
		foreach (string o in "BEVANDA01 BEVANDA02 BEVANDA03 BEVANDA04 PORTASX PORTADX BOTTIGLIONE SEQUENZABOTTIGLIONE LEVA".Split(' ')) Thing<ObjectBehaviour>("object_" + o);
		Thing<ObjectBehaviour>("object_BANCO06", "c_BANCO06");
		State_Game_SCENA3 s = new State_Game_SCENA3();
		EvilGameManager.Self.gameStates.addState(s, "SCENA3");
		EvilGameManager.Self.gameStates.changeToState("SCENA3");
		s.maestraNonPuoSgridare = true;	// as after drinking
		MainSceneRun.Wait(1f);
		ClickWorld(2, 2);	// stands up and walks away
		Assert.Equal("INPIEDI", s.playerSTATE);
		Vector3 desk = Camera.main.WorldToScreenPoint(new Vector3(10, 4, 0));
		Program.Do("click " + (int)desk.x + " " + (int)desk.y);
		MainSceneRun.Wait(0.5f);
		Assert.True(s.LM.player.transform.position.x > 3);	// on its way to the desk's access point
		MainSceneRun.Wait(2f);
		// Once it reaches the access point, the player sits.
		Assert.Equal("SEDUTO", s.playerSTATE);
	}

	/// <summary>
	/// Holds the text of every exception logged since Scena2 last reset it. The tests expect it to
	/// be empty.
	/// </summary>
	static string thrown;

	// SCENA2 entered, with its items, their meatloaf versions, the player at (2, 2), the meatloaf clickable at (8, 3) and its placeholders
	static State_Game_SCENA2 Scena2() {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		Prefab("#LevelMan").AddComponent<LevelMan>();
		Thing<PlayerBehaviour>("PLAYER");
		string items = "RAGNO DINOSX DINODX NIDO LIBRI DART TESCHIO BANANA FORMAGGIO TNT MATTONI BUG OSSO CANDELA POLLO";
		// Placeholder names are the fixed ones, then #P_ before each item, so "RAGNO DINOSX"
		// becomes "#P_RAGNO #P_DINOSX".
		WalkLevel("CASA01", ("#START #DIVANO #LASER #PPOLP1 #PPOLP2 #PPOLP3 #P_" + items.Replace(" ", " #P_")).Split(' '));
		GameObject casa = Prefab("CASA01", "#PPOSAROBA", "c_POLPETTONE");
		casa.transform.FindChild("#START").position = new Vector3(2, 2, 0);
		// The meatloaf's drop point and its clickable share (8, 3).
		casa.transform.FindChild("#PPOSAROBA").position = casa.transform.FindChild("c_POLPETTONE").position = new Vector3(8, 3, 0);
		casa.transform.FindChild("c_POLPETTONE").gameObject.AddComponent<BoxCollider>();
		WalkLevel("CASA02");
		// Makes objects for each item, for the extras, and for each item with _polp appended, so
		// "RAGNO DINOSX" becomes "RAGNO_polp DINOSX_polp".
		foreach (string o in (items + " DIVANOEAMICI LASER VOGLIE01 VOGLIE02 SPAGHETTI_polp " + items.Replace(" ", "_polp ") + "_polp").Split(' '))
			Thing<ObjectBehaviour>("object_" + o);
		for (int i = 1; i <= 5; i++) Thing<ObjectBehaviour>("object_INFARTOICONA0" + i);
		thrown = "";
		// Appends the text of each logged exception to thrown.
		Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) thrown += text; });
		State_Game_SCENA2 s = new State_Game_SCENA2();
		EvilGameManager.Self.gameStates.addState(s, "SCENA2");
		EvilGameManager.Self.gameStates.changeToState("SCENA2");
		return s;
	}

	static void ClickWorld(float x, float y) {
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		Program.Do("click " + (int)p.x + " " + (int)p.y);
		MainSceneRun.Wait(2f);
	}

	[Fact]
	public void Scena2MeatloafTakesOnlyACarriedObjectAndThreeAtMost() {
		State_Game_SCENA2 s = Scena2();
		MainSceneRun.Wait(1f);
		ClickWorld(8, 3);	// nothing carried
		// Four objects are brought one after another, each after a walk back to (2, 2).
		foreach (int id in new int[] { s.ragnoID, s.nidoID, s.libriID, s.dartID }) {
			ClickWorld(2, 2);
			s.LM.playerBehaviour.currentObject = s.LM.objectsObjs[id];	// as when picked up
			s.pickedObjectID = id;
			ClickWorld(8, 3);
		}
		// Only the first three are placed, the fourth, the dart, is turned away, and no exception
		// was logged.
		Assert.Equal(new[] { "OBJECT_RAGNO", "OBJECT_NIDO", "OBJECT_LIBRI" }, s.oggettiPiazzati);
		Assert.Equal("", thrown);
	}

	[Fact]
	public void Scena2PlayedAgainAfterARescueRunsAndMakesTheRescueIcons() {
		State_Game_SCENA2 s = Scena2();
		StateManager states = EvilGameManager.Self.gameStates;
		// the first play ends as after a rescue: the heart attack seen, exiting, then back through the menu
		s.exiting = true;
		// ficoInfarto is private, so it is set through reflection.
		typeof(State_Game_SCENA2).GetField("ficoInfarto", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(s, true);
		s.LM.backToMenu = true;
		MainSceneRun.Wait(0.1f);
		// Enters SCENA2 again on the same state object, as a second play.
		states.changeToState("SCENA2");
		s.state = 4;
		MainSceneRun.Wait(0.5f);
		// The replayed scene starts the rescue without logging an exception.
		Assert.True(s.LM.salvataggioInCorso);
		Assert.Equal("", thrown);
	}
}
