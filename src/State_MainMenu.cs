/*
 * Runs the title menu. Entering fades in, starts the menu music and builds a four-button menu, the
 * menu background and a row of four link icons in the bottom-left corner. Holding Escape quits.
 * Every button goes through goToState, which destroys the menu before asking the manager to
 * switch. onStateExit removes the 'MainMenu' and 'MainMenuIcons' groups and the background. Only
 * the start and credits buttons are guarded, by flags that resetState clears.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class State_MainMenu : State {

	SimpleGameMenu mainMenu;
	
    private GameObject demoBlueprint;    
    private GameObject demo;
	
	EvilGuiImage logo;
	EvilGuiImage braneRen;
	EvilGuiImage learnMore;
	EvilGuiImage websiteLink;
	
	GameObject sfondo;
	
	public State_MainMenu() : base() { }
	
	
	
	
	
	public override void update() {
		
		if (Input.GetKey(KeyCode.Escape)){
		Application.Quit();
		}
	}
	
	
	public override void resetState() { 
		crediting = false;
		starting = false;
	}
	public override void onStateEnter() {
		CatalogManager CM=CatalogManager.Self;
		EvilCameraManager.Self.FadeIn(1,EasingType.Linear);
		EvilAudioManager.Self.PlayMusic("MenuMusic",true);
		
		EvilLogger.log("Entering 'State_MainMenu' State");
		
		
		createGUI();
	}
	
	
	
	public override void onStateExit() {
		destroyGUI(); 
	}
	
	
	
	
	public override void onStateAdded() {
	}
	
	
	public void createGUI() {
		
		CatalogManager CM=CatalogManager.Self;
		List<GameMenuButton> menuButtons = new List<GameMenuButton>();
		menuButtons.Add(new GameMenuButton(CM["MENU_START"],startGame_CB));
		menuButtons.Add(new GameMenuButton(CM["MENU_OPTIONS"],options_CB));
		menuButtons.Add(new GameMenuButton(CM["MENU_GUIDE"],guide_CB));
		menuButtons.Add(new GameMenuButton(CM["MENU_CREDITS"],credits_CB));
		
		// The spacing argument scales with screen height against an 800-pixel base: 800 px gives
		// -0.1 and 1600 px gives -0.2.
		mainMenu = new SimpleGameMenu("MainMenu",menuButtons,(Screen.height/800f)*-0.1f);
		mainMenu.draw();
		




		UnityEngine.Object pref = Resources.Load("SFONDOMENU");
        sfondo = Instantiate(pref, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		// Instantiate gives the copy a '(Clone)' suffix, so the object is renamed to the exact
		// name that AttachToScene is passed next.
		sfondo.name="SFONDOMENU";
		CameraMan.S.SetCameraSize(7);
		CameraMan.S.AttachToScene("SFONDOMENU");
		
		// The icons are squares of sw-sp pixels, placed sp from the bottom and one sw apart. At a
		// 960-pixel height, integer division gives sw=160, ssiz=120 and sp=20, so the 140-pixel
		// icons sit at x=20, 180, 340 and 500.
		int sw=Screen.height/6;
		int ssiz=(Screen.height/8);
		int sp=ssiz/6;
		
		
		
		EvilGuiImage sfb=EvilGuiImage.create("MainMenuIcons.Facebook",Resources.Load("textures/icons/facebook") as Texture,sp,sp,sw-sp,sw-sp,null,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
		sfb.registerDelegate("onMouseUp",new EvilGuiComponent.EvilGuiEvent(hFacebook));		
		sfb.zorder=10;
		
		
		EvilGuiImage sfy=EvilGuiImage.create("MainMenuIcons.Youtube",Resources.Load("textures/icons/youtube") as Texture,sp*2+(sw-sp),sp,sw-sp,sw-sp,null,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
		sfy.registerDelegate("onMouseUp",new EvilGuiComponent.EvilGuiEvent(hYoutube));
		
		sfy.zorder=10;
		
		EvilGuiImage sft=EvilGuiImage.create("MainMenuIcons.Twitter",Resources.Load("textures/icons/twitter") as Texture,sp*2+((sw*2)-sp),sp,sw-sp,sw-sp,null,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
		sft.registerDelegate("onMouseUp",new EvilGuiComponent.EvilGuiEvent(hTwitter));
		sft.zorder=10;
		
		EvilGuiImage sfv=EvilGuiImage.create("MainMenuIcons.Viva",Resources.Load("textures/icons/viva") as Texture,sp*2+((sw*3)-sp),sp,sw-sp,sw-sp,null,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
		sfv.registerDelegate("onMouseUp",new EvilGuiComponent.EvilGuiEvent(hViva));
		sfv.zorder=10;
		
		sfb.recalcSizeAndPos();
		sfb.refresh();
		
		sft.recalcSizeAndPos();
		sft.refresh();
		
		sfy.recalcSizeAndPos();
		sfy.refresh();
		
		sfv.recalcSizeAndPos();
		sfv.refresh();
		
		
		CameraMan.S.SetTargetToFollow(null);
		Camera.main.transform.position=new Vector3(0,0,-50);
	}
	
	
	/// <summary>
	/// Each link handler reports two events and opens a URL held in GameOptions. None of them has a
	/// click guard.
	/// </summary>
	public void hFacebook(Vector3 coords, EvilGuiComponent cmp)
		{
		 
		Lumos.Event("Opened_Link_Facebook",true);
		Lumos.Event("Player_Opened_Link_Facebook");
		Application.OpenURL(GameOptions.Self.facebook_URL);
		}
	
	public void hTwitter(Vector3 coords, EvilGuiComponent cmp)
		{
		  
		Lumos.Event("Opened_Link_Twitter",true);
		Lumos.Event("Player_Opened_Link_Twitter");
		Application.OpenURL(GameOptions.Self.twitter_URL);
		}
	
	public void hYoutube(Vector3 coords, EvilGuiComponent cmp)
		{
		  
		Lumos.Event("Opened_Link_YouTube",true);
		Lumos.Event("Player_Opened_Link_YouTube");
		Application.OpenURL(GameOptions.Self.youtube_URL);
		}
	
	public void hViva(Vector3 coords, EvilGuiComponent cmp)
		{
		  
		Lumos.Event("Opened_Link_Viva",true);
		Lumos.Event("Player_Opened_Link_Viva");
		Application.OpenURL(GameOptions.Self.viva_URL);
		}
	
	
	
	
	bool starting = false;
	/// <summary>
	/// The 1-second fade is started after the switch call rather than awaited before it.
	/// </summary>
	public void startGame_CB(Vector3 pos,EvilGuiComponent sender){
		
		if (starting) return;
		starting = true;
		goToState("LevelSelection");
		EvilCameraManager.Self.FadeOutColor(Color.black,1,EasingType.Linear);
        	
	}
	
	bool crediting = false;
	public void credits_CB(Vector3 pos,EvilGuiComponent sender){
		// resetState clears this flag and starting, so each guard holds only until the state is
		// reset.
		if (crediting) return;
		crediting = true;
		goToState("Credits");
	}
	public void guide_CB(Vector3 pos,EvilGuiComponent sender){
		
		goToState("Guide");
	}
	public void options_CB(Vector3 pos,EvilGuiComponent sender){
		goToState("Options");
	}
	
	
	
	/// <summary>
	/// Destroys the SimpleGameMenu before switching, so its buttons are gone before the next
	/// state's own GUI is built.
	/// </summary>
	public void goToState(string stateName){
		mainMenu.destroy();
		myManager.changeToState(stateName);
	}
	
	
	public void destroyGUI() {
		
		EvilGui.Self.destroyGui("MainMenu"); 
		EvilGui.Self.destroyGui("MainMenuIcons"); 
		Destroy(sfondo);
	}
	
	
	
	
}
