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
		
		destroyGUI().setOnEasingComplete(delegate()
		{
			EvilGui.Self.destroyGui("GAMEOVER");
			
			myManager.changeToState(stateName);
		});
	}
	
	public Easing destroyGUI()
	{
		Easing e= new Easing();
		
		return e;
	}
}
