/*
 * Runs the options screen. Music and effects volume are held as whole steps from 0 to 10, while
 * the audio manager and the saved prefs get the step divided by 10. createGUI loads or seeds both
 * volumes, applies them, draws a three-entry menu whose first two entries are the volume labels,
 * and attaches left and right arrow images to those labels. Each arrow handler moves its volume by
 * one step, clamps it, and updates the label, the audio manager and the saved pref.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class State_Options : State {
	
	
	SimpleGameMenu mainMenu;
	
	EvilGuiImage btnMusicDown;
	EvilGuiImage btnMusicUp;
	
	EvilGuiImage btnSfxDown;
	EvilGuiImage btnSfxUp;
	
	EvilGuiLabel btnMusic;
	EvilGuiLabel btnSfx;
	
	public float music_vol;
	public float sfx_vol;
	
	GameObject sfondo;
	
	public State_Options() : base() { }
	
	
	
	
	
	public override void update() {
		
		handleControls();
	}
	
	
	public override void resetState() { 
	}
	public override void onStateEnter() {
		
		EvilLogger.log("Entering 'State_Options' State");
		createGUI();
	}
	
	
	public void createGUI(){
		// Prefs store values from 0 to 1, so a stored 0.8 becomes step 8. A missing key is written
		// with 0.8, so later visits take the HasKey branch.
		if (EvilPlayerPrefs.HasKey("sfx_vol")){
			sfx_vol=EvilPlayerPrefs.GetFloat("sfx_vol")*10;	
		}else{
			EvilPlayerPrefs.SetFloat("sfx_vol",0.8f);
			sfx_vol=8f;
		}
		
		
		if (EvilPlayerPrefs.HasKey("mus_vol")){
			music_vol=EvilPlayerPrefs.GetFloat("mus_vol")*10;	
		}else{
			EvilPlayerPrefs.SetFloat("mus_vol",0.8f);
			music_vol=8f;
		}
		
		
		
		
		
		UnityEngine.Object pref = Resources.Load("SFONDOMENU");
        sfondo = Instantiate(pref, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		
		
		EvilAudioManager.Self.SetMusicVolume(music_vol/10);
		EvilAudioManager.Self.SetSFXGroupVolume("sfx",sfx_vol/10);
		
		
		CatalogManager CM=CatalogManager.Self;
		List<GameMenuButton> menuButtons = new List<GameMenuButton>();
		// Both volume entries have null callbacks, so they act only as labels. Their order
		// matters, because they are fetched below as Button_0 and Button_1.
		menuButtons.Add(new GameMenuButton(CM["MENU_MUSIC"]+" "+music_vol,null));
		menuButtons.Add(new GameMenuButton(CM["MENU_EFFECTS"]+" "+sfx_vol,null));
		
		menuButtons.Add(new GameMenuButton(CM["MENU_BACK"],back_CB));
		mainMenu = new SimpleGameMenu("OptionsMenu",menuButtons,0f);
		mainMenu.draw();
		
		 // Looks up the first two menu entries by the names Button_0 and Button_1. The arrow
		 // images below take these labels as parents.
		 btnMusic=EvilGui.Self.getComponent<EvilGuiLabel>("Button_0");
		
		 btnSfx=EvilGui.Self.getComponent<EvilGuiLabel>("Button_1");
		
		 btnMusicDown=EvilGuiImage.create("OptionsMenu.musicdown",ResourceManager.loadTexture("Textures/Gui/arrow_left"),-0.4f,0.05f,-1,1,btnMusic,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Left);
		 btnMusicUp=EvilGuiImage.create("OptionsMenu.musicup",ResourceManager.loadTexture("Textures/Gui/arrow_right"),-0.4f,0.05f,-1,1,btnMusic,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Right);
		
		btnSfxDown=EvilGuiImage.create("OptionsMenu.sfxdown",ResourceManager.loadTexture("Textures/Gui/arrow_left"),-0.4f,0.05f,-1,1,btnSfx,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Left);
		btnSfxUp=EvilGuiImage.create("OptionsMenu.sfxup",ResourceManager.loadTexture("Textures/Gui/arrow_right"),-0.4f,0.05f,-1,1,btnSfx,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Right);
		
		btnMusicDown.setAlpha(0);
		btnMusicUp.setAlpha(0);
		btnSfxDown.setAlpha(0);
		btnSfxUp.setAlpha(0);
		
		btnMusicDown.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		btnMusicUp.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		btnSfxDown.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		btnSfxUp.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		btnMusicDown.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(musicDown));
		btnMusicUp.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(musicUp));
		
		btnSfxDown.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(sfxDown));
		btnSfxUp.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(sfxUp));

		Camera.main.transform.position=new Vector3(0,0,-50);
	}
	
	/// <summary>
	/// Steps down by one, and the clamp keeps 0 at 0 instead of -1. Both the max and the current
	/// music volume get the 0-to-1 value. For example, step 8 becomes 7, which is applied and saved
	/// as 0.7 at once.
	/// </summary>
	public void musicDown(Vector3 pos,EvilGuiComponent sender){
		music_vol--;
		music_vol=Mathf.Clamp(music_vol,0,10);
		btnMusic.setText(CatalogManager.Self["MENU_MUSIC"]+" "+music_vol);
		EvilAudioManager.Self.SetMaxMusicVolume(music_vol/10);
		EvilAudioManager.Self.SetMusicVolume(music_vol/10);
		EvilPlayerPrefs.SetFloat("mus_vol",music_vol/10f);
				EvilPlayerPrefs.Save();


	}
	/// <summary>
	/// Mirrors musicDown; the clamp keeps 10 at 10.
	/// </summary>
	public void musicUp(Vector3 pos,EvilGuiComponent sender){
		
		
		music_vol++;
		music_vol=Mathf.Clamp(music_vol,0,10);
		btnMusic.setText(CatalogManager.Self["MENU_MUSIC"]+" "+music_vol);
		
		EvilAudioManager.Self.SetMaxMusicVolume(music_vol/10);
		EvilAudioManager.Self.SetMusicVolume(music_vol/10);
		EvilPlayerPrefs.SetFloat("mus_vol",music_vol/10f);
		EvilPlayerPrefs.Save();
		
		
		
	}
	
	/// <summary>
	/// Effects have only a group volume to set, so unlike the music handlers there is no max-volume
	/// call. The pref is saved on every click.
	/// </summary>
	public void sfxUp(Vector3 pos,EvilGuiComponent sender){
		sfx_vol++;
		sfx_vol=Mathf.Clamp(sfx_vol,0,10);
		btnSfx.setText(CatalogManager.Self["MENU_EFFECTS"]+" "+sfx_vol);
		EvilAudioManager.Self.SetSFXGroupVolume("sfx",sfx_vol/10);
		EvilPlayerPrefs.SetFloat("sfx_vol",sfx_vol/10f);
		EvilPlayerPrefs.Save();
		
	}
	
	public void sfxDown(Vector3 pos,EvilGuiComponent sender){
		sfx_vol--;
		sfx_vol=Mathf.Clamp(sfx_vol,0,10);
		btnSfx.setText(CatalogManager.Self["MENU_EFFECTS"]+" "+sfx_vol);
		EvilAudioManager.Self.SetSFXGroupVolume("sfx",sfx_vol/10);
		EvilPlayerPrefs.SetFloat("sfx_vol",sfx_vol/10f);
		EvilPlayerPrefs.Save();
		
	}
	
	
	
	
	/// <summary>
	/// clear returns an easing. Teardown and the switch to MainMenu wait for it to finish, because
	/// onStateExit cleans nothing up.
	/// </summary>
	public void back_CB(Vector3 pos,EvilGuiComponent sender){
		mainMenu.clear().setOnEasingComplete(
			delegate() {mainMenu.destroy();
				Destroy(sfondo);
			
			
		myManager.changeToState("MainMenu");});
	}
	
	public override void onStateExit() {
	}
	
	
	public override void onStateAdded() {
		
		
	}
	
	public void handleControls() { 
		
	}
	
	
}
