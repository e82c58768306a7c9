/*
 * Exercises game units end to end: spawning through the factory and the object pool, AI graphs
 * loaded from the TestAI folder, sensors, movers, shooting and the glyph program compiler. The
 * constructor resets the game's statics, loads a Lua script whose globals record which graph
 * panels fired, and registers a drone prefab and a Hit effect as blueprints. Tests advance time
 * with Run, which steps 0.05 s frames. They then read Lua globals, unit stats, mover and sensor
 * fields, and the messages MessageDispatcher has queued for a unit.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Units in the world, their AI graphs, sensors and movers, unit programs.
public class SpaghettiTests {
	/// <summary>
	/// Each Lua function counts or appends to a global so a test can tell which panels fired and in
	/// what order: seq builds strings such as "ABA", and calls joins the sensor callbacks, each
	/// followed by a space.
	/// </summary>
	const string Script = @"
		seq = ''
		calls = ''
		pings = 0
		shortcuts = 0
		function SetupGameWorld() setup = true end
		function shortcut() shortcuts = shortcuts + 1 end
		function onSpawn_drone(unit) spawned = unit.gameUnitID end
		function initSender(unit, panel) initBy = panel:GetPanelType() end
		function seqA() seq = seq .. 'A' end
		function seqB() seq = seq .. 'B' end
		function ping() pings = pings + 1 end
		function enemyIn() calls = calls .. 'enemyIn ' end
		function friendIn() calls = calls .. 'friendIn ' end
		function friendOut() calls = calls .. 'friendOut ' end";

	public SpaghettiTests() {
		GuiScene.Build();
		GameOptions o = GameOptions.Self;
		o.aiFilesPath = "TestAI";
		o.aiStartingPanelName = "Init";
		o.gameUnitsPath = "Units/";
		// With a pool of size 1 growing by 1, the first test expects a freed unit's body to come
		// back on the next spawn.
		o.defaultPoolerSize = 1;
		o.defaultPoolerIncrement = 1;
		GameObject game = new GameObject("Game");
		game.AddComponent<EvilLogger>().loggingProfile = new GameObject("Profile").AddComponent<GenericLogger>().transform;
		// Console's Awake makes the command table and the Lua interpreter reads EvilGameManager; neither starts
		game.AddComponent<Console>().enabled = false;
		game.AddComponent<EvilGameManager>().enabled = false;
		// Nulling the private static _gameLua makes getGameLua build a new interpreter, so Lua
		// globals from an earlier test are gone before the script runs.
		typeof(LuaManager).GetField("_gameLua", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		LuaManager.getGameLua().DoString(Script);
		MessageDispatcher.init();
		GameUnitFactory.init();
		GameUnitFactory.Self.addGameUnit("drone", "drone", "Drone");
		// The pools and blueprint table are nulled before init, so it rebuilds them for this test.
		ResourceManager.gameObjectsBlueprints = null;
		ResourceManager.freeGameObjectPool = null;
		ResourceManager.usedGameObjectPool = null;
		ResourceManager.poolIncrements = null;
		ResourceManager.init();
		// the unit's prefab, out of the way of the rays; Hit is the shot's hit effect
		GameObject prefab = new GameObject("drone");
		prefab.transform.position = new Vector3(0, -1000, 0);
		prefab.AddComponent<BoxCollider>();
		prefab.AddComponent<Rigidbody>();
		ResourceManager.gameObjectsBlueprints["Units/drone"] = prefab;
		ResourceManager.gameObjectsBlueprints["Hit"] = new GameObject("Hit");
	}

	/// <summary>
	/// The drone is the only unit type the factory knows here; a graph name, when given, is loaded
	/// from the options' AI path.
	/// </summary>
	static GameUnit Spawn(Vector3 pos, string ai = null) {
		GameUnit u = GameUnitFactory.instantiateGameUnit("drone", pos, Quaternion.identity);
		if (ai != null) u.setSpaghettiAI(ai);
		return u;
	}

	static void Run(float seconds) {
		// The frame count is seconds / 0.05 rounded: Run(0.2f) steps 4 frames and Run(1.05f) steps
		// 21.
		for (int i = Mathf.RoundToInt(seconds / 0.05f); i > 0; i--) Frames.Step(0.05f);
	}

	/// <summary>
	/// Lua values come back as objects, so numeric globals are read through Convert.ToInt32 by the
	/// tests.
	/// </summary>
	static object Lua(string name) { return LuaManager.getGameLua()[name]; }

	static void Near(Vector3 expected, Vector3 got) {
		// Passes when the two points are less than 0.001 apart; the message shows both vectors.
		Assert.True((expected - got).magnitude < 1e-3f, expected + " != " + got);
	}

	/// <summary>
	/// Lists each queued message addressed to the unit as type, space, data; empty data leaves a
	/// trailing space, as in "HIT ".
	/// </summary>
	static List<string> Sent(GameUnit to) {
		List<string> got = new List<string>();
		foreach (mds m in MessageDispatcher.messages)
			if (m.rec == to) got.Add(m.mes.messageType + " " + m.mes.messageDataString);
		return got;
	}

	[Fact]
	public void UnitFromBlueprintThroughThePoolThenFreed() {
		GameUnit u = Spawn(new Vector3(1, 2, 3));
		GameObject body = u.gameObject;
		int id = u.getID();
		Near(new Vector3(1, 2, 3), body.transform.position);
		Assert.Same(u, body.GetComponent<GameUnitConnector>().gameUnit);
		Assert.Same(u, MessageDispatcher.units[id]);
		Assert.True(MessageDispatcher.isTagged(u, "drone"));
		Assert.Equal("drone", Lua("spawned"));

		GameUnitFactory.freeGameUnit(u);
		// One frame passes after the free before its effects are checked: the unit gone from the
		// dispatcher and the connector removed from the body.
		Frames.Step(0.05f);
		Assert.False(MessageDispatcher.units.ContainsKey(id));
		Assert.Null(body.GetComponent<GameUnitConnector>());
		Assert.Same(body, Spawn(Vector3.zero).gameObject);
		// An ID with no registered unit type yields null rather than a unit.
		Assert.Null(GameUnitFactory.instantiateGameUnit("nobody", Vector3.zero, Quaternion.identity));

		// a unit placed in the scene keeps its own object and place
		GameObject placed = new GameObject("placed");
		// Unity defers Awake on an inactive object until it is activated, so GameUnitID is set
		// before GameUnitAutoInit starts up.
		placed.SetActive(false);
		placed.transform.position = new Vector3(5, 0, 0);
		placed.AddComponent<GameUnitAutoInit>().GameUnitID = "drone";
		placed.SetActive(true);
		Assert.Equal("drone", placed.GetComponent<GameUnitConnector>().gameUnit.gameUnitID);
		Near(new Vector3(5, 0, 0), placed.transform.position);
	}

	[Fact]
	public void GamePlayManagerSpawnsOnTheTerrainAndNearThePlayer() {
		new GameObject("Terrain").AddComponent<TheTerrain2>();
		GameObject ground = new GameObject("Ground");
		ground.layer = LayerMask.NameToLayer("Terreno");
		ground.transform.position = new Vector3(0, 4.5f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		GamePlayManager game = new GameObject("GamePlay").AddComponent<GamePlayManager>();

		GamePlayManager.player = game.spawnGameUnit("drone", 2, 3, 1, 0, 90, 0);
		// The ground box's top face is at 4.5 + 0.5 = 5, and the expected y of 6 is one unit above
		// it.
		Near(new Vector3(2, 6, 3), GamePlayManager.player.gameObject.transform.position);
		GameUnit near = game.spawnGameUnitPlayerRelative("drone", 0, 1, 2);
		Near(new Vector3(4, 6, 3), near.gameObject.transform.position);
		// the SpawnGameUnit panel, not player relative, spawns at its Position's x and z
		near.setSpaghettiAI("Spawner");
		Run(0.2f);
		Assert.Contains(MessageDispatcher.units.Values, u => (((GameUnit)u).gameObject.transform.position - new Vector3(4, 6, 6)).magnitude < 1e-3f);
	}

	[Fact]
	public void ShortcutButtonCallsItsLuaFunction() {
		GamePlayManager game = new GameObject("GamePlay").AddComponent<GamePlayManager>();
		// initializeGamePlay calls the script's SetupGameWorld, which sets the setup global
		// checked next.
		GamePlayManager.initializeGamePlay();
		Assert.Equal(true, Lua("setup"));
		ResourceManager.pooledTextures["Icon"] = new Texture2D(32, 32);
		game.addShortcutButton("shortcut", "Icon");
		GuiScene.Step(2);
		// Clicking the shortcut's image must run the Lua function named in addShortcutButton once.
		GuiScene.Click((EvilGuiImage)UnityEngine.Object.FindObjectOfType(typeof(EvilGuiImage)));
		Assert.Equal(1, Convert.ToInt32(Lua("shortcuts")));
	}

	[Fact]
	public void GraphFromTheOptionsPathRunsInitDelaySendReceiveAndChangeStat() {
		GameUnit listener = Spawn(Vector3.zero, "Listener"), deaf = Spawn(Vector3.zero, "Listener");
		listener.tag("Listener");
		deaf.tag("Listener");
		// Four frames let both listener graphs start before the Sender unit is spawned.
		Run(0.2f);
		// a second graph replaces the first, whose panels answer no more
		deaf.setSpaghettiAI("Sequencer");
		Spawn(new Vector3(5, 0, 0), "Sender");
		Run(0.5f);
		Assert.Equal("Init", Lua("initBy"));
		// 0.5 s after the sender appears Mood has not changed yet; it reads 7.5 a second later.
		// The listener switched to another graph stays at 0.
		Assert.Equal(0f, listener["Attributes"]["Mood"].valueF);
		Run(1f);
		Assert.Equal(7.5f, listener["Attributes"]["Mood"].valueF);
		Assert.Equal(0f, deaf["Attributes"]["Mood"].valueF);
	}

	[Fact]
	public void SequencerCyclesItsOutputsAndWrapsAtAnUnlinkedOne() {
		GameUnit u = Spawn(Vector3.zero, "Sequencer");
		// The graph's start gives the first A; the two Activate calls that follow give B and then,
		// past the last linked output, A again.
		Run(0.2f);
		for (int i = 0; i < 2; i++) {
			u.connector.FindPanelByType("Sequencer").Activate();
			Run(0.1f);
		}
		Assert.Equal("ABA", Lua("seq"));
	}

	[Fact]
	public void DisablerDeactivatesTheLinkedPanels() {
		GameUnit u = Spawn(Vector3.zero, "Disabler");
		u.gameObject.AddComponent<Sensors>();
		Run(0.2f);
		// The first two PINGs count, STOP runs the Disabler, and the last PING finds its panel
		// inactive, leaving pings at 2.
		foreach (string m in new[] { "PING", "PING", "STOP", "PING" }) {
			MessageDispatcher.Self.sendMessage(MessageDispatcher.SENDER_UNKNOWN, u.getID(), m, "");
			Run(0.1f);
		}
		Assert.Equal(2, Convert.ToInt32(Lua("pings")));
		// the chooser polled until the Disabler deactivated it
		object polled = Lua("seq");
		Assert.NotEqual("", polled);
		Run(0.5f);
		Assert.Equal(polled, Lua("seq"));
		// activated twice, it still polls once every 0.1 seconds
		Spaghetti.Panel chooser = u.connector.FindPanelByType("ChooseOpponent");
		chooser.Activate();
		chooser.Activate();
		Run(1.05f);
		// Over 21 frames the string grows by a fixed 12 characters, which checks that the second
		// Activate added no second polling loop.
		Assert.Equal(((string)polled).Length + 12, ((string)Lua("seq")).Length);
	}

	[Fact]
	public void TriggerHandsTheEnteringUnitToSetTargetAndTheLeavingOneToSetGameUnitVar() {
		GameUnit guard = Spawn(Vector3.zero, "Trigger");
		SimpleMover mover = guard.gameObject.AddComponent<SimpleMover>();
		Sensors sensors = guard.gameObject.AddComponent<Sensors>();
		GameUnit visitor = Spawn(new Vector3(1, 0, 0));
		Collider body = visitor.gameObject.GetComponent<Collider>();
		Run(0.2f);
		// SendMessage plays the physics engine's contact, calling the guard's trigger handler with
		// the visitor's collider.
		guard.gameObject.SendMessage("OnTriggerEnter", body);
		Run(0.1f);
		Assert.Same(visitor.connector, mover.targetUnit);
		// SetFriendship keeps the entering unit's ID, not a tag
		Assert.Equal(new[] { visitor.getID() }, sensors.friendID);
		Assert.Empty(sensors.friendTags);
		// Cleared so the next assert shows that the exit path set the target again.
		mover.targetUnit = null;
		guard.gameObject.SendMessage("OnTriggerExit", body);
		Run(0.1f);
		Assert.Same(visitor.connector, mover.targetUnit);
	}

	[Fact]
	public void PropagatedUnitReachesEveryLinkedPanel() {
		Spaghetti.SpaghettiMachine machine = new GameObject("Graph").AddComponent<Spaghetti.SpaghettiMachine>();
		machine.LoadFromTextAsset(Resources.Load("TestAI/FanOut") as TextAsset);
		GameUnit unit = Spawn(Vector3.zero);
		// No unit carries this graph; the machine is loaded straight from the FanOut asset, and
		// the unit handed out of the Trigger's EnteredGameUnit output must land in both linked
		// panels' variables.
		new SpaghettiStateBehaviour().propagateGameUnit(machine.FindPanelByType("Trigger"), unit, "EnteredGameUnit", false);
		Assert.Same(unit, machine.FindPanelByType("SetTarget").GetVariable("SMB_Target"));
		Assert.Same(unit, machine.FindPanelByType("SetGameUnitVar").GetVariable("SMB_Friend"));
	}

	[Fact]
	public void SensorTriggerReportsEnemiesAndFriendsToTheGraph() {
		GameUnit watcher = Spawn(Vector3.zero, "Sensors");
		watcher["Sensors"]["EnemySensorRange"].valueF = 4;
		Sensors sensors = watcher.gameObject.AddComponent<Sensors>();
		sensors.enemyTags.Add("Enemy");
		GameUnit foe = Spawn(new Vector3(2, 0, 0)), pal = Spawn(new Vector3(-2, 0, 0));
		foe.tag("Enemy");
		pal.tag("Ally");
		Run(0.2f);
		// The trigger radius comes from the EnemySensorRange stat set to 4 above.
		Assert.Equal(4f, sensors.sensorTrigger.radius);
		Assert.Equal(new[] { "Ally" }, sensors.friendTags);
		Assert.Equal(new[] { "Enemy" }, sensors.enemyTags);

		// the test plays the physics engine: contacts reach the sensor's trigger object
		GameObject trigger = sensors.sensorTrigger.gameObject;
		trigger.SendMessage("OnTriggerEnter", foe.gameObject.GetComponent<Collider>());
		trigger.SendMessage("OnTriggerEnter", pal.gameObject.GetComponent<Collider>());
		trigger.SendMessage("OnTriggerExit", pal.gameObject.GetComponent<Collider>());
		Run(0.1f);
		// The friend entered and then left, so only the enemy stays in range, while all three
		// events are messaged in order and reach the Lua callbacks.
		Assert.Equal(new[] { foe.connector }, sensors.enemyInRange);
		Assert.Empty(sensors.friendInRange);
		Assert.Equal(new[] { "ENEMYINRANGE ENTER", "FRIENDINRANGE ENTER", "FRIENDINRANGE EXIT" }, Sent(watcher));
		Assert.Equal("enemyIn friendIn friendOut ", Lua("calls"));
	}

	[Fact]
	public void ShotWithinRangeDamagesTheTargetUntilItDies() {
		new GameObject("Terrain").AddComponent<TheTerrain2>();
		GameUnit shooter = Spawn(Vector3.zero), target = Spawn(new Vector3(0, 0, -5));
		StatGroup shoot = shooter["Shoot"];
		shoot["Range"].valueF = 10;
		shoot["RateOfFire"].valueF = 1;
		shoot["Damage"].valueF = 6;
		shoot["Charge"].valueF = -1;
		shoot["EnergyPerShoot"].valueF = 1;
		shoot["ImpactForce"].valueF = 2;
		shoot.setStat("HitEffect", "Hit");
		target["Attributes"]["Life"].valueF = 10;
		SimpleMover gun = shooter.gameObject.AddComponent<SimpleMover>();
		target.gameObject.AddComponent<SimpleMover>();
		Frames.Step(0.05f);

		gun.objectShoot();
		// Life drops from 10 to 4 by the 6 damage, and the impact force of 2 pushes the target
		// along -z, away from the shooter at the origin.
		Assert.Equal(4f, target["Attributes"]["Life"].valueF);
		Near(new Vector3(0, 0, -2), target.gameObject.GetComponent<Rigidbody>().velocity);
		// an unlimited charge (-1) keeps the rate of fire, one shot a second, and stays unlimited
		gun.objectShoot();
		// A second shot at once is held back by the rate of fire of one a second; after 1.1 s the
		// next one takes Life from 4 to -2, sending HIT and then DIE.
		Assert.Equal(4f, target["Attributes"]["Life"].valueF);
		Run(1.1f);
		gun.objectShoot();
		Assert.Equal(new[] { "HIT ", "DIE " }, Sent(target));
		Assert.Equal(-1f, shoot["Charge"].valueF);

		// At 15 units the target is beyond the range of 10, so this shot leaves Life at -2.
		target.gameObject.transform.position = new Vector3(0, 0, -15);
		Run(1.1f);
		gun.objectShoot();
		Assert.Equal(-2f, target["Attributes"]["Life"].valueF);
	}

	[Fact]
	public void MoverPanelsDriveTheSimpleMover() {
		new GameObject("Terrain").AddComponent<TheTerrain2>();
		GameUnit u = Spawn(Vector3.zero, "Mover");
		u.gameObject.AddComponent<SimpleMover>();
		Run(1f);
		Rigidbody body = u.gameObject.GetComponent<Rigidbody>();
		Assert.False(body.useGravity);
		Near(new Vector3(0, 3, 0), body.velocity);
		float z = u.gameObject.transform.position.z;
		Run(1f);
		// The last argument is a precision of 3 decimal places: the graph moves the unit 2 units
		// along z each second until stopAll halts it.
		Assert.Equal(z + 2f, u.gameObject.transform.position.z, 3);
		u.gameObject.GetComponent<SimpleMover>().stopAll(Vector3.zero);
		Run(1f);
		Assert.Equal(z + 2f, u.gameObject.transform.position.z, 3);
	}

	/// <summary>
	/// Sets the movement stats before adding the mover, then steps one frame so the new component
	/// starts up.
	/// </summary>
	static SimpleMover Mover(GameUnit u, float maxSpeed) {
		u["Movement"]["MaxAcceleration"].valueF = 10;
		u["Movement"].setStat("MaxSpeed", maxSpeed);
		SimpleMover m = u.gameObject.AddComponent<SimpleMover>();
		Frames.Step(0.05f);
		return m;
	}

	[Fact]
	public void ChaserHoversOverTheTerrainSeeksAndFacesItsTarget() {
		new GameObject("Terrain").AddComponent<TheTerrain2>();
		GameObject ground = new GameObject("Ground");
		ground.layer = 12;
		ground.transform.position = new Vector3(0, 4.5f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		GameUnit chaser = Spawn(Vector3.zero), prey = Spawn(new Vector3(10, 8, 0));
		chaser["Movement"]["HoveringHeight"].valueF = 3;
		chaser["Movement"]["HoveringChangeTime"].valueF = 1;
		chaser["Movement"]["HoveringChangeSpeed"].valueF = 2;
		Mover(chaser, 1).targetUnit = prey.connector;
		chaser.setSpaghettiAI("Chase");
		Run(3f);
		Transform t = chaser.gameObject.transform;
		// Hovering 3 above the ground's top at 5 gives y 8, the prey's height, and the chaser
		// flies toward it along +x at its MaxSpeed of 1.
		Assert.Equal(8f, t.position.y, 1);
		Near(new Vector3(1, 0, 0), chaser.gameObject.GetComponent<Rigidbody>().velocity);
		// it turns its back (the shooting side, -forward) to the target
		Assert.True(Vector3.Angle(-t.forward, prey.gameObject.transform.position - t.position) < 1f);
	}

	[Fact]
	public void SeekStopsInItsRadiusAndOutranksFollowPlayerFleeAndWanderPush() {
		new GameObject("Terrain").AddComponent<TheTerrain2>();
		GameUnit u = Spawn(Vector3.zero), other = Spawn(new Vector3(3, 0, 0));
		new GameObject("Player_FP2").transform.position = new Vector3(0, 5, -10);
		SimpleMover m = Mover(u, 1);
		Rigidbody body = u.gameObject.GetComponent<Rigidbody>();
		m.targetUnit = other.connector;
		m.seek = m.followPlayer = true;
		Run(1f);
		// Both seek and followPlayer are on, and seek wins: the target is 3 away and inside the
		// stop radius, so the velocity stays zero.
		Near(Vector3.zero, body.velocity);
		m.seek = false;
		Run(1f);
		// Following alone heads toward Player_FP2 at z -10, at speed 1 along -z.
		Near(new Vector3(0, 0, -1), body.velocity);
		m.followPlayer = false;
		m.flee = true;
		body.velocity = Vector3.zero;
		Run(1f);
		// Fleeing moves away from the other unit on +x, so the velocity points along -x at speed
		// 1.
		Near(new Vector3(-1, 0, 0), body.velocity);
		m.flee = false;
		m.wandering = true;
		m.wanderChangeTime = 1;
		m.wanderSpeedMultiplier = 0.5f;
		body.velocity = Vector3.zero;
		Run(1f);
		// Wandering at half speed gives a velocity of 0.5 along +z.
		Near(new Vector3(0, 0, 0.5f), body.velocity);
	}

	[Fact]
	public void RotateAndScalePanelsSpinAndScaleTheUnitAndAChild() {
		new GameObject("Terrain").AddComponent<TheTerrain2>();
		GameUnit u = Spawn(Vector3.zero);
		Transform blade = new GameObject("Blade").transform, t = u.gameObject.transform;
		blade.parent = t;
		blade.localScale = new Vector3(3, 3, 3);
		Mover(u, 1);
		u.setSpaghettiAI("Spin");
		Run(1f);
		// After one second the unit's scale has reached 2 while the blade's scale is still close
		// to its starting 3.
		Near(new Vector3(2, 2, 2), t.localScale);
		// the Blade's scale eases from its own 3
		Assert.True(blade.localScale.x > 2.9f);
		float y = blade.localEulerAngles.y, uy = t.localEulerAngles.y;
		Run(1f);
		// In the next second the blade turns 90 degrees and the unit turns 45.
		Assert.Equal(y + 90f, blade.localEulerAngles.y, 1);
		Assert.Equal(uy + 45f, t.localEulerAngles.y, 1);
	}

	[Fact]
	public void CompilerShowsTheProgramWritesTheChoicesBackAndSendsProgram() {
		GameUnit u = Spawn(Vector3.zero);
		Texture2D[] pictures = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		GameObject glyph = new GameObject("Glyph");
		glyph.AddComponent<GliphController>().gliphs = pictures;
		glyph.AddComponent<MeshRenderer>().materials = new Material[] { new Material((Shader)null), new Material((Shader)null) };
		CompilerController compiler = new GameObject("Compiler").AddComponent<CompilerController>();
		compiler.gliphGameObject = glyph;
		Frames.Step(0.05f);

		compiler.activate(u.connector);
		// The second activate adds no glyphs: four are shown after 3.1 s, not eight.
		compiler.activate(u.connector);
		Run(3.1f);
		GliphController[] shown = compiler.GetComponentsInChildren<GliphController>();
		Assert.Equal(4, shown.Length);
		Assert.Same(pictures[4], shown[0].renderer.materials[1].GetTexture("_MainTex"));
		Assert.True(shown[3].hv);
		// With five pictures, a change past index 4 wraps to 0: shown[0], on picture 4, becomes 0,
		// and shown[2] after two changes becomes 1.
		shown[0].changeGliph();
		shown[2].changeGliph();
		shown[2].changeGliph();

		compiler.deactivate();
		// deactivate writes each glyph's choice back into the program's nodes and queues one
		// PROGRAM message for the unit.
		Assert.Equal(new[] { 0, 4, 1, 4 }, u.connector.myScript.nodes.ConvertAll(n => n.module.type));
		Assert.Equal(new[] { "PROGRAM " }, Sent(u));
		// an activate while the glyphs fly off is ignored
		compiler.activate(u.connector);
		Run(3.1f);
		Assert.Empty(compiler.GetComponentsInChildren<GliphController>());

		// a program with no nodes shows nothing and leaves the compiler free
		PGScriptProcessor program = u.connector.myScript;
		// An empty program is swapped in to check that activate and deactivate with no nodes leave
		// the compiler ready for the real program.
		u.connector.myScript = new PGScriptProcessor(0);
		compiler.activate(u.connector);
		compiler.deactivate();
		u.connector.myScript = program;
		compiler.activate(u.connector);
		Run(3.1f);
		Assert.Equal(4, compiler.GetComponentsInChildren<GliphController>().Length);
	}
}
