/*
 * Shows a guide screen that scrolls by itself. On entry it fades in, spawns the menu background
 * and fills a relative, vertically stacked, scrolling container with the intro text and five
 * icon-and-caption pairs, all taken from catalog strings. The Back label fades to black, and only
 * when that fade completes does it destroy the background and the 'Credits' GUI group and return
 * to MainMenu. onStateExit cleans nothing up itself.
 */
using UnityEngine;

public class State_Guide : State {

	private GameObject level;
	private GameObject gameController;
	private GameObject sfondo;
	private SimpleGameMenu mainMenu;
	
	CatalogManager CM;
	
	private float ypos;
	
	EvilGuiContainer egc;
	
	public State_Guide():base() {

	}
	public override void update() {
		handleControls();
		
		// Each frame adds ten times the frame time to the slider's y, so the drift is 10 per
		// second at any frame rate.
		Vector2 sliderPos=egc.getSliderPos();
		egc.setSliderPos(sliderPos.x,sliderPos.y+Time.deltaTime*10);
		
	}
	public override void resetState() {
		
	}
	
	public override void onStateEnter() {
		
		EvilCameraManager.Self.FadeIn(1f,EasingType.Linear);
		EvilLogger.log("Entering 'State_Guide' State");
		
		
		
		CM= CatalogManager.Self;
		
		createGUI();
		
		Lumos.Event("Opened_Guide",true);
		Lumos.Event("Player_Opened_Guide");
	}
	
	
	public override void onStateExit() {
		

	}
	
	/// <summary>
	/// This is static, so it keeps counting across visits and each label gets a fresh name. For
	/// example, the first label ever created is 'Credits.text_1'.
	/// </summary>
	static int txtn=0;
	public void createGUI(){
		
		
		Object pref = Resources.Load("SFONDOMENU");
        sfondo = Instantiate(pref, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

		egc=EvilGuiContainer.create( "Credits.Container",0f,0.18f,1f,0.8f);
		egc.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		
		
		string guideText = "\n";
		guideText+=CM["GUIDE_TEXT1"];
		
		SpampanizzaStringa(guideText);
		addText(" ");
		
		addImage("Textures/Icons/icona01A",0.1f);
		addText(CM["ICONA01"]);
		addText(" \n ");
		
		addImage("Textures/Icons/icona02A",0.1f);
		addText(CM["ICONA02"]);
		addText(" \n ");
		
		addImage("Textures/Icons/icona04A",0.1f);
		addText(CM["ICONA04"]);
		addText(" \n ");
		
		addImage("Textures/Icons/icona03A",0.1f);
		addText(CM["ICONA03"]);
		addText(" \n ");
		
		addImage("Textures/Icons/icona05A",0.1f);
		addText(CM["ICONA05"]);
		addText(" \n ");
		
		
		addText(" ");
		
		// The layout is set after all children exist. The size pass must run before setClipArea,
		// because setClipArea reads the computed rw and rh.
		egc.setLayout(EvilGuiContainer.ContainerLayout.VerticalStacked,EvilGuiComponent.Align.Top);
		egc.enableScrolling(true);
		
		egc.recalcSizeAndPos();
		
		
		egc.Update();
		egc.setClipArea(0,0,egc.rw,egc.rh);
		EvilGuiLabel back=EvilGuiLabel.create("Credits.back",CatalogManager.Self["MENU_BACK"],0f,0.05f);
		back.setSkin("GAME_MenuButton");
		back.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		back.setAlignment(EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		back.setFontSize(0.1f);
		back.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(back_CB));
		
	}
	
	public void addText(string text){
		EvilGuiLabel label=EvilGuiLabel.create("Credits.text_"+(++txtn),text, 0f,0.0f,egc,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		label.setSkin("GAME_MenuButton");
		label.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		label.setAlignment(EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		label.setFontSize(0.09f);
		label.refresh();
		label.recalcSizeAndPos();
	}
	
	
	/// <summary>
	/// Cuts text into label lines of roughly 34 characters. j counts characters since the last cut.
	/// Once j passes 34, the text is cut at the first space at or after index j, the remainder
	/// (starting with that space) is kept, and both counters restart. A newline at an index from 1
	/// to 33 forces a cut there. If no space follows, no cut is made and the whole tail goes out in
	/// the final addText. Example: a 60-character string with no newline and spaces at 30 and 38
	/// gives labels of 38 and 22 characters.
	/// </summary>
	public void SpampanizzaStringa(string _mystr){
		
		
		int offset=34;
		int j=0;
		for (int x=0;x<_mystr.Length;x++){
			
			j++;
			
			
			int indexTroppi=_mystr.IndexOf("\n");
			if (indexTroppi>0&&indexTroppi<offset){
				
				addText(_mystr.Substring(0,indexTroppi));
				_mystr=_mystr.Substring(indexTroppi,_mystr.Length-indexTroppi);
				j=0;
				x=0;
				
			}
			
			if (j>offset){
				int indexSpazio=_mystr.IndexOf(" ",j);
				
				if (indexSpazio!=-1){
				
					addText(_mystr.Substring(0,indexSpazio));
				_mystr=_mystr.Substring(indexSpazio,_mystr.Length-indexSpazio);
					j=0;
					x=0;
				
				}
			
			
			}
			
			
		}
		
		addText(_mystr);
		
		
		
	}


	public void addImage(string imageName,float mw){
		
		
		EvilGuiImage image=EvilGuiImage.create("Credits.img1",ResourceManager.loadTexture(imageName),0f,0f,mw,-1f,egc,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		image.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
	}
	public void back_CB(Vector3 pos,EvilGuiComponent sender){
		
		EvilCameraManager.Self.FadeOutColor(Color.black,1,EasingType.Linear).setOnEasingComplete(delegate() {
			Destroy(sfondo);
			EvilGui.Self.destroyGui("Credits");
			myManager.changeToState("MainMenu");
		});
		
	}
	
	
	public override void onStateAdded() {
		
		
	}
	
	public void handleControls() { 
		
	}
	
	
}
