/*
 * Builds a game-over screen of three relatively positioned labels that share one skin and font
 * size. The next label leads to MainMenu and the reply label leads to Store. Both go through
 * goToState, which starts a two-second fade to black. GUI destruction and the state change hang on
 * the Easing returned by destroyGUI.
 */
using UnityEngine;

public class State_GameOver : State 
{
	EvilGuiLabel lb1,lb2,lb3,title,back,next,reply,mainMenu;
	
    GameObject demoBlueprint;
    GameObject demo;
    
	public State_GameOver():base()
	{
		
	}
	
	public override void update()
	{
		handleControls();

	}
	
	public override void resetState()
	{
		
	}
	
	public override void onStateEnter()
	{
		createGUI();
	}
	
	
	public override void onStateExit()
	{
		
	}
	
	public override void onStateAdded()
	{

	}
	
	public void handleControls()
	{
		
	}
	
	public void createGUI()
	{
		title = EvilGuiLabel.create("GAMEOVER.title", CatalogManager.Self["GAMEOVER_TITLE"], 0f, 0.2f);
		next = EvilGuiLabel.create("GAMEOVER.next", CatalogManager.Self["GAMEOVER_NEXT"], 0f, 0.5f);
		reply = EvilGuiLabel.create("GAMEOVER.reply", CatalogManager.Self["GAMEOVER_REPLY"], 0f, 0.65f);
		foreach (EvilGuiLabel lb in new EvilGuiLabel[] { title, next, reply })
		{
			lb.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			lb.setSkin("GAME_MenuButton");
			lb.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
			lb.setFontSize(0.1f);
		}
		next.registerDelegate("onMouseUp", next_CB);
		reply.registerDelegate("onMouseUp", reply_CB);
	}
	
	public void next_CB(Vector3 pos, EvilGuiComponent sender)
	{
		goToState("MainMenu");
	}
	
	public void reply_CB(Vector3 pos, EvilGuiComponent sender)
	{
		goToState("Store");
	}
	
	public void goToState(string stateName)
	{
		EvilCameraManager.Self
				.FadeOutColor(Color.black, 2.0f, EasingType.Linear);
		
		// The callback is attached to the Easing from destroyGUI, not to the camera fade started
		// above.
		destroyGUI().setOnEasingComplete(delegate()
		{
			EvilGui.Self.destroyGui("GAMEOVER");
			
			myManager.changeToState(stateName);
		});
	}
	
	public Easing destroyGUI()
	{
		return new Easing();
	}
}
