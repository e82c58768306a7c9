/*
 * Sets the game up through the hooks of its base manager. Before init it sets the frame rate and
 * starts a service; after init it restores the sound volumes. It then registers every menu and
 * scene state under a name and switches to the main menu when the game starts. The state names
 * registered here are the keys later passed to changeToState.
 */
using UnityEngine;

public class ActiveGameManager : EvilGameManager {

	public override void beforeGameInit () {
		// Zero is passed straight to the platform's frame-rate setting; GameOptions.Start sets its
		// own target when its targetFPS is positive.
		Application.targetFrameRate = 0;
		FacebookMB.init();
	}

	public override void afterGameInit () {
		float sfxV = 0.8f, musV = 0.8f;
		// Each volume defaults to 0.8 and is written back on first run, so later sessions always
		// find a stored key.
		if(EvilPlayerPrefs.HasKey("sfx_vol"))
			sfxV = EvilPlayerPrefs.GetFloat("sfx_vol");
		else EvilPlayerPrefs.SetFloat("sfx_vol", sfxV);
		
		if(EvilPlayerPrefs.HasKey("mus_vol"))
			musV = EvilPlayerPrefs.GetFloat("mus_vol");
		else EvilPlayerPrefs.SetFloat("mus_vol", musV);
		
		EvilAudioManager.Self.SetMusicVolume(musV);
		EvilAudioManager.Self.SetMaxMusicVolume(musV);
		EvilAudioManager.Self.SetSFXGroupVolume("sfx", sfxV);
	}

	public override void initGameStates () {
		gameStates.addState(new State_MainMenu(), "MainMenu");
		gameStates.addState(new State_Options(), "Options");
		gameStates.addState(new State_Credits(), "Credits");
		gameStates.addState(new State_Guide(), "Guide");
		gameStates.addState(new State_LevelSelection(), "LevelSelection");
		gameStates.addState(new State_GameOver(), "GameOver");
		gameStates.addState(new State_Store(), "Store");
		gameStates.addState(new State_Game_SCENA1(), "SCENA1");
		gameStates.addState(new State_Game_SCENA2(), "SCENA2");
		gameStates.addState(new State_Game_SCENA3(), "SCENA3");
		gameStates.addState(new State_Game_MASSAGGIO(), "MASSAGGIO");
		gameStates.addState(new State_Game_FINALE(), "FINALE");
	}

	public override void startGame () {
		EvilLogger.log("Setting starting state");
		gameStates.changeToState("MainMenu");
	}
}
