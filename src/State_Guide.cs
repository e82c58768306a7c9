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
		
		Vector2 pp=egc.getSliderPos();
		egc.setSliderPos(pp.x,pp.y+Time.deltaTime*10);
		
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
	
	static int txtn=0;
	public void createGUI(){
		
		
		Object pref = Resources.Load("SFONDOMENU");
        sfondo = Instantiate(pref, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

		egc=EvilGuiContainer.create( "Credits.Container",0f,0.18f,1f,0.8f);
		egc.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		
		
		string ctx = "\n";
		ctx+=CM["GUIDE_TEXT1"];
		
		SpampanizzaStringa(ctx);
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
		
		egc.setLayout(EvilGuiContainer.ContainerLayout.VerticalStacked,EvilGuiComponent.Align.Top);
		egc.enableScrolling(true);
		
		egc.recalcSizeAndPos();
		
		
		egc.Update();
		egc.setClipArea(0,0,egc.rw,egc.rh);
		EvilGuiLabel bb=EvilGuiLabel.create("Credits.back",CatalogManager.Self["MENU_BACK"],0f,0.05f);
		bb.setSkin("GAME_MenuButton");
		bb.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		bb.setAlignment(EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		bb.setFontSize(0.1f);
		bb.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(back_CB));
		
	}
	
	public void addText(string text){
		EvilGuiLabel g1=EvilGuiLabel.create("Credits.text_"+(++txtn),text, 0f,0.0f,egc,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		g1.setSkin("GAME_MenuButton");
		g1.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		g1.setAlignment(EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		g1.setFontSize(0.09f);
		g1.refresh();
		g1.recalcSizeAndPos();
	}
	
	
	public void SpampanizzaStringa(string _mystr){
		
		
		int sp=34;
		int cc=0;
		for (int x=0;x<_mystr.Length;x++){
			
			cc++;
			
			
			int hap=_mystr.IndexOf("\n");
			if (hap>0&&hap<sp){
				
				addText(_mystr.Substring(0,hap));
				_mystr=_mystr.Substring(hap,_mystr.Length-hap);
				cc=0;
				x=0;
				
			}
			
			if (cc>sp){
				int spazio=_mystr.IndexOf(" ",cc);
				
				if (spazio!=-1){
				
					addText(_mystr.Substring(0,spazio));
				_mystr=_mystr.Substring(spazio,_mystr.Length-spazio);
					cc=0;
					x=0;
				
				}
			
			
			}
			
			
		}
		
		addText(_mystr);
		
		
		
	}


	public void addImage(string imageName,float mw){
		
		
		EvilGuiImage bgfondo=EvilGuiImage.create("Credits.img1",ResourceManager.loadTexture(imageName),0f,0f,mw,-1f,egc,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Middle);
		bgfondo.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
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
