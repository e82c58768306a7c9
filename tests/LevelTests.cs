using System.Collections.Generic;
using UnityEngine;
using Xunit;

// JOBS 7 to 9 in part: LevelMan's score, clickables, the icon sequence and the pause modal, on the main
// scene with the objects that a level prefab would bring built here.
public class LevelTests {
	static readonly CatalogManager c = CatalogManager.Self;

	static LevelMan Level() {
		MainSceneRun.Boot(MainSceneRun.NewDataPath());
		LevelMan lm = new GameObject("#LevelMan").AddComponent<LevelMan>();
		MainSceneRun.Wait(0.1f);
		return lm;
	}

	static string Text(string id) { return ((EvilGuiLabel)MainSceneRun.Gui(id)).text; }

	[Fact]
	public void AddScoreAddsToTheTotalAndTheScoreLabel() {
		LevelMan lm = Level();
		Assert.Equal("00000", Text("LevelMan.Score"));
		lm.AddScore(10, "BRAVO", Vector3.zero);
		lm.AddScore(5, "OK", Vector3.zero);
		Assert.Equal(15, lm.puntiTotali);
		Assert.Equal("00015", Text("LevelMan.Score"));
		Assert.Equal("+5 OK", lm.uppingScore.text);
	}

	static void ClickIcon(LevelMan lm, int icon) {
		Vector3 s = Camera.main.WorldToScreenPoint(lm.objectsObjs[icon - 1].transform.position);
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
			icon.transform.position = new Vector3(i * 2 - 6, 0, 0);
			icon.AddComponent<BoxCollider>();
			lm.objectsObjs.Add(icon);
		}
		lm.infartoIcona01ID = 0; lm.infartoIcona02ID = 1; lm.infartoIcona03ID = 2; lm.infartoIcona04ID = 3; lm.infartoIcona05ID = 4;
		lm.sequenzaGiusta = new List<string> { "1", "2", "4", "3", "5" };
		lm.salvataggioInCorso = true;

		ClickIcon(lm, 1);
		ClickIcon(lm, 2);
		Assert.Equal(20, lm.puntiTotali);
		Assert.Equal("ICONA-02", lm.playerBehaviour.currentAnim);
		ClickIcon(lm, 3);
		Assert.Empty(lm.sequenzaCorrente);
		Assert.Equal("RIANIMAZIONE-Facepalm", lm.playerBehaviour.currentAnim);
		Assert.Equal(20, lm.puntiTotali);
		foreach (int icon in new int[] { 1, 2, 4, 3, 5 }) ClickIcon(lm, icon);
		Assert.Equal(170, lm.puntiTotali);
		Assert.Equal("00170", Text("LevelMan.Score"));
		Assert.True(lm.prontoAlMassaggio);
		Assert.False(lm.salvataggioInCorso);
	}

	[Fact]
	public void PauseIconModalNoResumesYesGoesBackToTheMenu() {
		LevelMan lm = Level();
		lm.ShowScore();
		MainSceneRun.Click("Pausa.pausa");
		Assert.True(lm.pause);
		Assert.False(lm.inputEnabled);
		Assert.Equal(c["PAUSA"], Text("Modal.title"));
		MainSceneRun.Click("Modal.label1");
		Assert.False(lm.pause);
		Assert.True(lm.inputEnabled);
		Assert.Null(MainSceneRun.Gui("Modal.title"));
		Assert.False(lm.backToMenu);
		MainSceneRun.Click("Pausa.pausa");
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
		ext.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(new Vector3(25, 10, 0), new Vector3(40, 20, 0)) };
		ext.AddComponent<MeshRenderer>();
		lm.levelNames.Add("SCENA");
		lm.levelObjs.Add(scene);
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
		Assert.Equal(5 + halfWidth, cam.transform.position.x, 3);
		Assert.Equal(cam.orthographicSize, cam.transform.position.y, 3);
	}
}
