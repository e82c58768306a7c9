/*
 * Shows a rolling credits screen. On entry it fades the camera in, loads a background prefab and
 * fills a scrollable, vertically stacked container with text labels and logo images. Each frame it
 * nudges the container's slider so the credits roll. Long catalog text is cut into short labels
 * before being added. The back label waits for a fade to black before destroying the background
 * and the 'Credits' GUI and switching to MainMenu.
 */
using UnityEngine;

public class State_Credits : State 
{
	GameObject level;
	GameObject gameController;
	GameObject sfondo;
	SimpleGameMenu mainMenu;
	
	CatalogManager CM;
	
	float ypos;
	/// <summary>
	/// Static, so the counter keeps growing across visits and each label from addText gets a fresh
	/// 'Credits.text_N' name.
	/// </summary>
	static int txtn=0;
	
	EvilGuiContainer egc;
	
	public State_Credits():base()
	{
		
	}
	
	public override void update()
	{
		handleControls();
		
		
		Vector2 p = egc.getSliderPos();
		// Moves the slider 10 units per second whatever the frame rate; at 60 fps each frame adds
		// about 0.17.
		egc.setSliderPos(p.x,p.y+(Time.deltaTime*10));
	}
	
	public override void resetState()
	{
		
	}
	
	public override void onStateEnter()
	{
		EvilCameraManager.Self.FadeIn(1.0f,EasingType.Linear);
		EvilLogger.log("Entering 'State_Credits' State");
		CM = CatalogManager.Self;
		
		createGUI();
		Lumos.Event("Opened_Credits",true);
		Lumos.Event("Player_Opened_Credits",false);
	}
	
	public override void onStateExit()
	{
		
	}
	
	public void createGUI()
	{
		
		
		Object sfondo_var = Resources.Load("SFONDOMENU");
		sfondo = Instantiate(sfondo_var,new Vector3(0,0,0), Quaternion.identity) as GameObject;
	
		egc = EvilGuiContainer.create("Credits.Container",0.0f,0.18f,1.0f,.8f);
		egc.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		string t = "\n\n\n";
		t+=CM["ABOUT_TEXT1"]+" "+CM["ABOUT_TEXT2"]+" "+CM["ABOUT_TEXT3"]+" "+CM["ABOUT_TEXT4"]+" "+CM["ABOUT_TEXT5"];
		
		addText(" ");
		addText(" ");
		
		SpampanizzaStringa(t);
		
		addText(" ");
		addText(" ");
		addText(" ");
		addText("Graphics by:");
		addText("Marco Bellini");
		
		addImage("Textures/Gui/credits_zalsalor_logo",.2f);
		
		addText("www.skylark-art.example");
		
		addText(" ");
		addText(" ");
		addText(" ");
		addText(" ");
		addText("Game by BLUEFIELD GAMES");
		addText(" ");
		
		addImage("Textures/Gui/credits_jalvavo_logo",.2f);
		
		addText("www.bluefield-games.example");
		
		
		egc.setLayout(EvilGuiContainer.ContainerLayout.VerticalStacked,EvilGuiComponent.Align.Top);
		egc.enableScrolling(true);
		egc.recalcSizeAndPos();
		egc.Update();
		// Runs after the layout and size pass so the clip rectangle uses the rw and rh just
		// computed.
		egc.setClipArea(0,0,egc.rw,egc.rh);
		
		EvilGuiLabel back = EvilGuiLabel.create("Credits.back",CatalogManager.Self["MENU_BACK"],0,0.05f);
		
		back.setSkin("GAME_MenuButton");
		back.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		back.setAlignment(EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		back.setFontSize(.1f);
		back.registerDelegate("onMouseUp",back_CB);
	}
	
	public void addText(string text)
	{
		
		
		EvilGuiLabel label = EvilGuiLabel.create("Credits.text_"+(txtn=txtn+1),text,0,0,egc,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		
		label.setSkin("GAME_MenuButton");
		label.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		label.setAlignment(EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		label.setFontSize(.08f);
		label.refresh();
		label.recalcSizeAndPos();
	}
	
	public void SpampanizzaStringa(string _mystr)
	{
	  // Characters counted before a line may be cut at the next space.
	  int offset=34;
	  int i=0;
	  int j=0;
	  for(i=0;i<_mystr.Length;i++)
	  {
	    j++;
	    int indexTroppi=_mystr.IndexOf("\n");
	    // A newline inside the first 34 characters ends the line early; the remainder keeps that
	    // newline at index 0.
	    if(indexTroppi>0 && indexTroppi < offset)
	    {
	      addText(_mystr.Substring(0,indexTroppi));
	      _mystr=_mystr.Substring(indexTroppi,_mystr.Length-indexTroppi);
	      j=0;i=0;
	    }
	    if(j>offset)
	    {
	      // Cuts at the first space at or after index j: once j reaches 35, the text before that
	      // space becomes one label and the rest, starting with the space, is scanned again.
	      int indexSpazio=_mystr.IndexOf(" ",j);
	      if(indexSpazio!=-1)
	      {
	        addText(_mystr.Substring(0,indexSpazio));
	        _mystr=_mystr.Substring(indexSpazio,_mystr.Length-indexSpazio);
	        j=0;i=0;
	      }
	    }
	  }
	  // Whatever follows the last cut, or the whole string if nothing was cut, becomes the final
	  // label.
	  addText(_mystr);
	}
	
	public void addImage(string imageName,float mw)
	{
		EvilGuiImage image = EvilGuiImage.create("Credits.img1",ResourceManager.loadTexture(imageName),0.0f,0.0f,mw,-1,egc,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		image.setCoordsType(EvilGuiComponent.CoordsType.Relative);
	}
	
	public void back_CB(Vector3 pos, EvilGuiComponent sender)
	{
		// Cleanup and the state switch wait for the one-second fade, so nothing vanishes before
		// the screen is black.
		EvilCameraManager.Self.FadeOutColor(Color.black,1.0f,EasingType.Linear).setOnEasingComplete(delegate()
		{
			Destroy(sfondo);
			EvilGui.Self.destroyGui("Credits");
			myManager.changeToState("MainMenu");
		});
		
	}
	
	public override void onStateAdded()
	{

	}
	
	public void handleControls()
	{
		
	}
	
	
}
