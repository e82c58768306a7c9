/*
 * Runs the level-selection screen. Entering unloads unused assets, fades in, starts the menu music
 * and builds a background, a title, a Back label and three level images spread across a centered
 * container. Picking a level sets the shared starting flag, plays a click effect, shows a loading
 * label and switches to SCENA1, SCENA2 or SCENA3 after a one-second tween. Exiting removes the
 * 'LevelSelection' GUI group and the background and unloads assets again. resetState clears both
 * click guards.
 */
using UnityEngine;
using System;

public class State_LevelSelection : State {

	EvilGuiImage logo;
	EvilGuiImage braneRen;
	EvilGuiImage learnMore;
	EvilGuiImage websiteLink;
	
	SimpleGameMenu mainMenu;
	
    private GameObject demoBlueprint;    
    private GameObject demo;
	
	GameObject sfondo;
	
	
	EvilGuiLabel lblLoading;
	
	public State_LevelSelection() : base() { }
	
	
	
	
	
	public override void update() {
		
	}
	
	
	public override void resetState() { 
		crediting = false;
		starting = false;
	}
	public override void onStateEnter() {
		
		Resources.UnloadUnusedAssets();
		EvilCameraManager.Self.FadeIn(1,EasingType.Linear);
		
		EvilLogger.log("Entering 'State_MainMenu' State");
		
		createGUI();
	}
	
	
	
	public override void onStateExit() {
		destroyGUI(); 
		Resources.UnloadUnusedAssets();
	}
	
	
	
	
	public override void onStateAdded() {
	}
	
	
	public void createGUI() {
		
		EvilAudioManager.Self.PlayMusic("MenuMusic",true);
		
	UnityEngine.Object pref = Resources.Load("SFONDOMENU");
        sfondo = Instantiate(pref, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		
		CatalogManager CM=CatalogManager.Self;
		
		// The container is 0.8 wide and full height in relative units, and centered. Only the
		// three level images are its children; the title and the Back label have no parent and sit
		// outside its layout.
		EvilGuiContainer contenitore=EvilGuiContainer.create("LevelSelection.container",0f,0f,0.8f,1f,null,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Middle);
		contenitore.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		
		EvilGuiImage btn1=EvilGuiImage.create("LevelSelection.btn1",ResourceManager.loadTexture("textures/Level01"),0f,0f,0.25f,-1f,contenitore,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Middle);
		btn1.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		btn1.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(sceltoLivello1));
		
		EvilGuiImage btn2=EvilGuiImage.create("LevelSelection.btn2",ResourceManager.loadTexture("textures/Level02"),0f,0f,0.25f,-1f,contenitore,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Middle);
		btn2.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		btn2.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(sceltoLivello2));
		
		EvilGuiImage btn3=EvilGuiImage.create("LevelSelection.btn3",ResourceManager.loadTexture("textures/Level03"),0f,0f,0.25f,-1f,contenitore,EvilGuiComponent.Align.Middle,EvilGuiComponent.Align.Middle);
		btn3.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		btn3.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(sceltoLivello3));
		
		
		
		EvilGuiLabel titolo=EvilGuiLabel.create("LevelSelection.titolo",CatalogManager.Self["SELLIV"],0f,0.1f, null,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		titolo.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		titolo.setSkin("GAME_MenuButton");
		titolo.setFontSize(0.1f);
		titolo.recalcSizeAndPos();
		titolo.refresh();
		
		
		// The layout is set after the three images are added, so the horizontal distribution
		// spreads those children.
		contenitore.setLayout(EvilGuiContainer.ContainerLayout.HorizontalDistributed,EvilGuiComponent.Align.Left);
		
		EvilGuiLabel b3=EvilGuiLabel.create("LevelSelection.menu",CatalogManager.Self["MAINMENU"],0f,0.1f, null,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Middle);
		b3.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		b3.setSkin("GAME_MenuButton");
		b3.setAlignment(EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Middle);
		b3.setFontSize(0.1f);
		b3.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(back_CB));
		b3.recalcSizeAndPos();
		b3.refresh();
		
		
		// Releases the camera from any follow target and places it 50 units back from the origin,
		// where the background was spawned.
		CameraMan.S.stopped=false;
		CameraMan.S.SetTargetToFollow(null);

		Camera.main.transform.position=new Vector3(0,0,-50);
	}
	public void ShowLoadingIndicator()
	{
		// The label is created once and then reused. Each call shows it again by setting alpha to
		// 1 and adds another 20 to its zorder.
		if(lblLoading == null)
		{
			lblLoading = EvilGuiLabel.create("LevelSelection.loading", "LOADING...", 0, 0, null, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
		}
		
		lblLoading.setSkin("GAME_MenuButton");
		lblLoading.setAlpha(1);
		lblLoading.zorder += 20;
		lblLoading.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
		lblLoading.recalcSizeAndPos();
		lblLoading.refresh();
	}
	
	/// <summary>
	/// This only hides the label through alpha, so the same object is still there for the next
	/// ShowLoadingIndicator call.
	/// </summary>
	public void HideLoadingIndicator()
	{
		if(lblLoading != null)
		{
			lblLoading.setAlpha(0);
		}
	}
	
	public void sceltoLivello1(Vector3 coords,EvilGuiComponent sender){
		// starting is shared with the other level handlers and startGame_CB. The first click wins,
		// and later clicks are ignored until resetState clears the flag.
		if (starting) return;
		starting = true;
		EvilAudioManager.Self.PlaySFX("Tappino","sfx",1f,0f,0.0f,false);
		
		ShowLoadingIndicator();
		// The one-second 0-to-1 tween is used only for its completion callback, so the loading
		// label stays up for that second before the state changes.
		Easing.easeFloat(0,1,1,EasingType.Linear).setOnEasingComplete(delegate() {

			goToState("SCENA1");
		});
	}
	public void sceltoLivello2(Vector3 coords,EvilGuiComponent sender){
		if (starting) return;
		starting = true;
		EvilAudioManager.Self.PlaySFX("Tappino","sfx",1f,0f,0.0f,false);
		
		ShowLoadingIndicator();
		Easing.easeFloat(0,1,1,EasingType.Linear).setOnEasingComplete(delegate() {

			goToState("SCENA2");
		});
	}
	public void sceltoLivello3(Vector3 coords,EvilGuiComponent sender){
		if (starting) return;
		starting = true;
		EvilAudioManager.Self.PlaySFX("Tappino","sfx",1f,0f,0.0f,false);
		
		ShowLoadingIndicator();
		Easing.easeFloat(0,1,1,EasingType.Linear).setOnEasingComplete(delegate() {

			goToState("SCENA3");
		});
	}
	
	
	bool starting = false;
	/// <summary>
	/// Starts a 2-second fade to black but calls goToState at once, so the switch does not wait for
	/// the fade.
	/// </summary>
	public void startGame_CB(Vector3 pos,EvilGuiComponent sender){
		
		if (starting) return;
		starting = true;
		EvilCameraManager.Self.FadeOutColor(Color.black,2,EasingType.Linear);
        EvilAudioManager.Self.StopMusic();
		goToState("LevelSelection");
	}
	
	

	
	
	bool crediting = false;
	public void credits_CB(Vector3 pos,EvilGuiComponent sender){
		if (crediting) return;
		crediting = true;
		goToState("Credits");
	}
	
	/// <summary>
	/// Unlike the level handlers, this does not check starting, so it still responds during the
	/// loading delay.
	/// </summary>
	public void back_CB(Vector3 pos,EvilGuiComponent sender){
		
			Destroy(sfondo);
			myManager.changeToState("MainMenu");
		
	}
	
	
	public void options_CB(Vector3 pos,EvilGuiComponent sender){
		goToState("Options");
	}
	
	
	
	/// <summary>
	/// Only forwards to the state manager. Teardown is done in onStateExit.
	/// </summary>
	public void goToState(string stateName){
		myManager.changeToState(stateName);
	}
	
	
	public void destroyGUI() {
		EvilGui.Self.destroyGui("LevelSelection"); 
		Destroy(sfondo);
	}
	
}
