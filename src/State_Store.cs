/*
 * Runs the store. Entering fades in over 2 seconds and draws an InGameStoreGUI wired to next_CB
 * and back_CB. Continuing needs at least one Weapons slot; otherwise a modal with a single ok
 * button appears. playPressed ignores further clicks once a transition starts. goToState fades to
 * black over 2 seconds, then destroys the store GUI, switches state and clears the flag.
 */
using UnityEngine;

public class State_Store : State {

	InGameStoreGUI store;
	

	public bool playPressed;
	
	public State_Store() : base() { }

	public override void update() {
		
		handleControls();
	}
	public override void resetState() { 
	}
	public override void onStateEnter() {
		
		EvilCameraManager.Self.FadeIn(2,EasingType.Linear);
		
		EvilLogger.log("Entering 'State_Store' State");
		
		createGUI();
		
		
		store=new InGameStoreGUI("defaultStore","Store",null,new EvilGuiComponent.EvilGuiEvent(next_CB),new EvilGuiComponent.EvilGuiEvent(back_CB));
		store.drawGui();
	}
	
	
	public override void onStateExit() {
	}
	
	
	public override void onStateAdded() {
	}
	
	public void handleControls() { 
		
	}
	
	
	
	public void createGUI() {
		
	}
	
	public void next_CB(Vector3 pos,EvilGuiComponent sender){
		// With zero Weapons slots the player stays in the store. closeModal only removes the
		// modal, and the store stays on screen.
		if (PlayerProfileManager.currentPlayer.inventory["Weapons"].slotsCount==0){
			
			GuiHelper.modalWindow("NEGOZIO","Ehi! devi acquistare almeno\nun prodotto per giocare!",new string[]{"ok"},new EvilGuiComponent.EvilGuiEvent[]{new EvilGuiComponent.EvilGuiEvent(closeModal)});
			
			
			
		}else{
		if (!playPressed){
			Debug.Log("Press");
		EvilAudioManager.Self.StopMusic();
		
		goToState("LevelSelection");
		playPressed=true;
		
		}
		}
		
		
	}
	
	
	public void back_CB(Vector3 pos,EvilGuiComponent sender){
		if (!playPressed){
			Debug.Log("Press");
		EvilAudioManager.Self.StopMusic();
		
		goToState("MainMenu");
		playPressed=true;
		}
		
		
	}
	
	
	
	public void closeModal(Vector3 pos,EvilGuiComponent sender){
		
		GuiHelper.destroyModal();
		
		}
	
	
	
	
	public void goToState(string stateName){
		
		EvilCameraManager.Self.FadeOutColor(Color.black,2,EasingType.Linear).setOnEasingComplete(delegate() {
			store.destroyGUI(false);
			myManager.changeToState(stateName);
			// The flag is cleared only after the switch, so clicks during the fade are still
			// ignored.
			playPressed=false;
		});
		
	}
	

	
}
