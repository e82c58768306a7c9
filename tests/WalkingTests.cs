/*
 * Builds walkmaps and depth maps from character pictures, drawn as textures on world-sized mesh
 * planes. It then checks WalkMan grid lookups and coordinate conversion, PathFinderFast searches,
 * and character, player and scenery behaviours moving under simulated frames. Map draws the
 * picture, Plane wraps it in a mesh, Walkman loads it, and StepUntil drives Frames.Step until a
 * condition holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Walkmaps and depth maps, PathFinderFast, the walking characters.
public class WalkingTests {
	// a wall down column 4 with a gap in the top row
	static readonly string[] WALL = {
		"..........",
		"....#.....",
		"....#.....",
		"....#.....",
		"....#.....",
		"....#.....",
	};

	/// <summary>
	/// xUnit makes a new instance per test, so this clears frame state and places a fresh
	/// EasingManager object before each test.
	/// </summary>
	public WalkingTests() {
		Frames.Reset();
		new GameObject("Easings").AddComponent<EasingManager>();
	}

	// '#' blocks; the first string is the top row of the picture; one pixel is one world unit
	internal static Texture2D Map(params string[] rows) {
		// Row r is written at y = height-1-r, so in WALL the '#' of string 1, column 4, lands at
		// pixel (4, 4).
		Texture2D t = new Texture2D(rows[0].Length, rows.Length);
		for (int r = 0; r < rows.Length; r++)
			for (int x = 0; x < rows[r].Length; x++)
				t.SetPixel(x, rows.Length - 1 - r, rows[r][x] == '#' ? Color.black : Color.white);
		return t;
	}

	internal static GameObject Plane(string name, Texture2D tex) {
		GameObject go = new GameObject(name);
		Mesh m = new Mesh();
		// The quad spans from the origin to (width, height), which is what makes one pixel one
		// world unit.
		m.vertices = new Vector3[] { Vector3.zero, new Vector3(tex.width, 0, 0), new Vector3(0, tex.height, 0), new Vector3(tex.width, tex.height, 0) };
		m.triangles = new int[] { 0, 2, 1, 1, 2, 3 };
		go.AddComponent<MeshFilter>().sharedMesh = m;
		go.AddComponent<MeshRenderer>().material = new Material((Shader)null) { mainTexture = tex };
		return go;
	}

	internal static WalkMan Walkman(string[] rows, float depth) {
		WalkMan wm = new WalkMan();
		wm.LoadWalkmap(Plane("#walkmap", Map(rows)));
		// A negative depth loads no depth map; otherwise every pixel is black with the depth in
		// alpha, giving one depth over the whole map.
		if (depth >= 0) {
			Texture2D d = new Texture2D(rows[0].Length, rows.Length);
			for (int y = 0; y < d.height; y++)
				for (int x = 0; x < d.width; x++) d.SetPixel(x, y, new Color(0, 0, 0, depth));
			wm.LoadDepthmap(Plane("#depthmap", d));
		}
		return wm;
	}

	static PathFinderFast Finder(byte[,] grid) {
		PathFinderFast pf = new PathFinderFast(grid);
		pf.Formula = HeuristicFormula.Manhattan;
		pf.Diagonals = true;
		pf.HeuristicEstimate = 0;
		pf.PunishChangeDirection = true;
		pf.SearchLimit = 50000;
		return pf;
	}

	static void AssertWalkable(List<PathFinderNode> path, byte[,] grid, int fromX, int fromY, int toX, int toY) {
		// Paths run from goal back to start: the first node is the target and the last is the
		// start. Every node must be open, and each step moves at most one cell on each axis.
		Assert.Equal((toX, toY), (path[0].X, path[0].Y));
		Assert.Equal((fromX, fromY), (path[path.Count - 1].X, path[path.Count - 1].Y));
		for (int i = 0; i < path.Count; i++) {
			Assert.NotEqual(0, grid[path[i].X, path[i].Y]);
			if (i > 0) Assert.True(Math.Abs(path[i].X - path[i - 1].X) <= 1 && Math.Abs(path[i].Y - path[i - 1].Y) <= 1);
		}
	}

	[Fact]
	public void WalkmapTextureGivesGridAndPathAroundTheWall() {
		WalkMan wm = Walkman(WALL, -1);
		// Blocked cells are 0 and open ones 255, indexed [x, y] with y 0 as the top picture row.
		// wmY2wo(0) is 5 for six rows, so world (4, 2) maps to wall cell (4, 3).
		byte[,] grid = wm.myWalkmapArray;
		Assert.Equal(0, grid[4, 3]);
		Assert.Equal(255, grid[4, 0]);
		Assert.False(wm.GetWalkPermissionAtWMPos(4, 3));
		Assert.False(wm.GetWalkPermissionAtWMPos(-1, 0));
		Assert.True(wm.GetWalkPermissionAtWMPos(4, 0));
		Assert.Equal(7, wm.wo2wmX(wm.wmX2wo(7)));
		Assert.Equal(5f, wm.wmY2wo(0));
		Assert.Equal(0f, wm.GetWalkPermssionAtWorldPos(new Vector2(4, 2)));

		// From (1, 4) to (8, 4) the wall blocks every row but the top, so the path must pass the
		// gap cell (4, 0).
		List<PathFinderNode> path = Finder(grid).FindPath(1, 4, 8, 4);
		AssertWalkable(path, grid, 1, 4, 8, 4);
		Assert.Contains(path, n => n.X == 4 && n.Y == 0);
	}

	[Fact]
	public void NoPathWhenWalledInOrOverTheSearchLimit() {
		byte[,] grid = Walkman(new string[] {
			"......###.",
			"......#.#.",
			"......###.",
			"..........",
		}, -1).myWalkmapArray;
		// The ring encloses (7, 1), (6, 1) is part of the ring, and x 10 is past the last column,
		// so all three searches fail.
		PathFinderFast pf = Finder(grid);
		Assert.Null(pf.FindPath(0, 1, 7, 1));
		Assert.Null(pf.FindPath(0, 1, 6, 1));
		Assert.Null(pf.FindPath(0, 1, 10, 1));
		pf.SearchLimit = 5;
		Assert.Null(pf.FindPath(0, 1, 9, 1));
		pf.SearchLimit = 50000;
		AssertWalkable(pf.FindPath(0, 1, 9, 1), grid, 0, 1, 9, 1);
	}

	[Fact]
	public void DiagonalsNeverCutABlockedCorner() {
		byte[,] grid = Walkman(new string[] { "..", "#." }, -1).myWalkmapArray;
		PathFinderFast pf = Finder(grid);
		// (0, 1) is blocked, so the diagonal to (1, 1) would cut its corner; the path goes through
		// (1, 0) instead, giving three nodes.
		Assert.Equal(3, pf.FindPath(0, 0, 1, 1).Count);
		Assert.Null(Finder(Walkman(new string[] { ".#", "#." }, -1).myWalkmapArray).FindPath(0, 0, 1, 1));
		byte[,] open = Walkman(new string[] { "....", "....", "...." }, -1).myWalkmapArray;
		pf = Finder(open);
		pf.Diagonals = false;
		// Without diagonals, (0, 0) to (3, 2) takes 3 + 2 = 5 unit steps, which is 6 nodes
		// counting both ends.
		List<PathFinderNode> path = pf.FindPath(0, 0, 3, 2);
		Assert.Equal(6, path.Count);
		for (int i = 1; i < path.Count; i++) Assert.Equal(1, Math.Abs(path[i].X - path[i - 1].X) + Math.Abs(path[i].Y - path[i - 1].Y));
	}

	/// <summary>
	/// Steps 0.05 s frames for at most 400 frames (20 s simulated), then fails if the condition
	/// still does not hold.
	/// </summary>
	static void StepUntil(Func<bool> done, int frames = 400) {
		for (int i = 0; i < frames && !done(); i++) Frames.Step(0.05f);
		Assert.True(done());
	}

	[Fact]
	public void CharacterWalksAFoundPathAndPublishesItsTag() {
		WalkMan wm = Walkman(WALL, -1);
		GameObject go = new GameObject("character");
		go.transform.position = new Vector3(1, 1, 0);
		CharacterBehaviour cb = go.AddComponent<CharacterBehaviour>();
		cb.myMCB = go.AddComponent<MovieClipBehaviour>();
		cb.Initialize(true, false);
		cb.SetCurrentWalkman(wm);
		// Start and goal sit in walkmap row 4 on either side of the wall, so the walk must climb
		// to the gap row at world y 5.
		cb.FindPathWorldSpace(new Vector3(8, 1, 0), "ARRIVED");
		float highest = 0;
		StepUntil(() => { highest = Mathf.Max(highest, go.transform.position.y); return cb.onWalkFinished == "ARRIVED"; });
		Assert.Equal(new Vector3(8, 1, 0), go.transform.position);
		Assert.Equal(5f, highest);
		Assert.Equal("IDLE", cb.currentAnim);
		Assert.Equal(-1, cb.xSign);

		// after a search that finds no path (into the wall), a collision still steps it back
		cb.FindPathWorldSpace(new Vector3(4, 2, 0));
		StepUntil(() => cb.pathFindingFinito);
		cb.iCollide = true;
		Frames.Step(0.05f);
		Assert.True(cb.gettingOut);
		StepUntil(() => !cb.gettingOut);
		Assert.NotEqual(new Vector3(8, 1, 0), go.transform.position);
	}

	[Fact]
	public void CharacterWithoutAPathStaysAndSaysSo() {
		// Column 3 is blocked in every row, so (4, 1) is unreachable; the character stays at the
		// origin and publishes no tag.
		WalkMan wm = Walkman(new string[] { "...#.", "...#.", "...#." }, -1);
		GameObject go = new GameObject("character");
		CharacterBehaviour cb = go.AddComponent<CharacterBehaviour>();
		cb.myMCB = go.AddComponent<MovieClipBehaviour>();
		cb.Initialize(true, false);
		cb.SetCurrentWalkman(wm);
		cb.FindPathWorldSpace(new Vector3(4, 1, 0), "ARRIVED");
		StepUntil(() => cb.pathFindingFinito);
		Frames.Step(0.05f);
		Assert.Equal(Vector3.zero, go.transform.position);
		Assert.Equal("", cb.onWalkFinished ?? "");
	}

	[Fact]
	public void PlayerWalksToTheGoalWithDepthGivingZAndScale() {
		// Gives the player a LevelMan object named #LevelMan marked initialized, and a Graphics
		// child holding the MovieClipBehaviour.
		new GameObject("#LevelMan").AddComponent<LevelMan>().initialized = true;
		WalkMan wm = Walkman(WALL, 0.4f);
		GameObject player = new GameObject("PLAYER");
		GameObject graphics = new GameObject("Graphics");
		graphics.transform.parent = player.transform;
		MovieClipBehaviour clip = graphics.AddComponent<MovieClipBehaviour>();
		PlayerBehaviour pb = player.AddComponent<PlayerBehaviour>();
		pb.SetCurrentWalkman(wm);
		player.transform.position = new Vector3(2, 1, 0);
		pb.InitializePlayer(false);
		Assert.True(clip.movieClip.isPlaying);
		pb.FindPathWorldSpace(new Vector3(9, 1, 0), "ARRIVED", true, false);
		StepUntil(() => pb.onWalkFinished == "ARRIVED");
		// With a uniform depth the z and scale do not depend on where the player stops, so they
		// are checked exactly while x and y are not.
		Frames.Step(0.05f);
		// the last lerp step lands short of the goal node, within one cell
		Assert.True(Vector3.Distance(new Vector3(8, 1, -14), player.transform.position) < 1f);
		Assert.Equal(-14f, player.transform.position.z, 4);
		Assert.True(Vector3.Distance(new Vector3(-1.2f, 1.2f, 1.2f), player.transform.localScale) < 1e-4f);
		Assert.Equal("IDLE", pb.currentAnim);
	}
	/// <summary>
	/// Puts T and a MovieClipBehaviour on one object named after the type; Initialize is left to
	/// the caller.
	/// </summary>
	static T Character<T>(WalkMan wm, Vector3 at) where T : CharacterBehaviour {
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.position = at;
		T cb = go.AddComponent<T>();
		cb.myMCB = go.AddComponent<MovieClipBehaviour>();
		cb.SetCurrentWalkman(wm);
		return cb;
	}

	[Fact]
	public void BidelloAndArbitroWalkWithTheirOwnClips() {
		WalkMan wm = Walkman(WALL, -1);
		BidelloBehaviour bidello = Character<BidelloBehaviour>(wm, new Vector3(8, 1, 0));
		bidello.Initialize(true, false);
		ArbitroBehaviour arbitro = Character<ArbitroBehaviour>(wm, new Vector3(1, 1, 0));
		arbitro.Initialize(true, false);
		Assert.Equal("IDLE-Campo01", arbitro.currentAnim);
		bidello.FindPathWorldSpace(new Vector3(1, 1, 0), "BIDELLO");
		arbitro.FindPathWorldSpace(new Vector3(8, 0, 0), "ARBITRO");
		bool walkClip = false;
		// The walk clip is only expected while walking, so it is recorded during the run rather
		// than checked at the end.
		StepUntil(() => {
			walkClip |= bidello.currentAnim == "WALK-Campo";
			return bidello.onWalkFinished == "BIDELLO" && arbitro.onWalkFinished == "ARBITRO";
		});
		Assert.True(walkClip);
		Assert.Equal(new Vector3(1, 1, 0), bidello.transform.position);
		Assert.Equal(-1, bidello.xSign);	// walking left, with its walk clip played inverted
		Assert.Equal("IDLE", bidello.currentAnim);
		Assert.Equal(new Vector3(8, 0, 0), arbitro.transform.position);
		Assert.Equal("IDLE-Campo01", arbitro.currentAnim);
	}

	[Fact]
	public void CollidingPlayerStopsAndStepsBackAlongItsPath() {
		new GameObject("#LevelMan").AddComponent<LevelMan>().initialized = true;
		WalkMan wm = Walkman(new string[] { "..........", "..........", ".........." }, -1);
		GameObject player = new GameObject("PLAYER");
		new GameObject("Graphics").transform.parent = player.transform;
		player.transform.FindChild("Graphics").gameObject.AddComponent<MovieClipBehaviour>();
		PlayerBehaviour pb = player.AddComponent<PlayerBehaviour>();
		pb.SetCurrentWalkman(wm);
		player.transform.position = new Vector3(1, 1, 0);
		pb.InitializePlayer(true);
		pb.FindPathWorldSpace(new Vector3(10, 1, 0), "ARRIVED", true, false);
		StepUntil(() => player.transform.position.x >= 5f);
		float hitAt = player.transform.position.x;
		pb.ForceCollide();
		Frames.Step(0.05f);
		// The tag is published on collision even though the goal was not reached, and stepping
		// back leaves the player short of where it was hit.
		Assert.Equal("ARRIVED", pb.onWalkFinished);
		Assert.True(pb.gettingOut);
		StepUntil(() => !pb.gettingOut);
		Assert.True(player.transform.position.x < hitAt);
	}

	[Fact]
	public void CloudWrapsAroundAndFootballerTurnsBackAtTheEdge() {
		CloudBehaviour cloud = new GameObject("cloud").AddComponent<CloudBehaviour>();
		cloud.transform.position = new Vector3(-24, 10, 0);
		// The footballer gets no Initialize call; after two half-second frames it must face
		// direction 1, with its speed checked only by range.
		CalciatoreBehaviour runner = Character<CalciatoreBehaviour>(Walkman(WALL, 0f), new Vector3(-19.9f, 0, 0));
		for (int i = 0; i < 2; i++) Frames.Step(0.5f);
		// Starting at x -24, the cloud is expected at x 15 after one simulated second, so it has
		// wrapped across.
		Assert.Equal(15f, cloud.transform.position.x, 3);
		Assert.Equal(1f, runner.direction);
		Assert.True(runner.speed >= 3f && runner.speed <= 5f);
		Assert.Equal(-10f, runner.transform.position.z, 3);
		Assert.Equal(-1f, runner.transform.localScale.x, 3);
	}
}
