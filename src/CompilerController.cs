/*
 * Shows a unit's program as a column of floating glyphs and writes the player's edits back to it.
 * activate creates one glyph per script node, sets each from its module type, and eases it down
 * from the top of the code window into its slot, where it starts hovering. deactivate copies each
 * glyph index into its module type, eases the glyphs back up, destroys them, then sends a
 * "PROGRAM" message to the unit's ID. The compiling and moving flags make the two calls alternate,
 * and neither runs while moving is set.
 */
using UnityEngine;

public class CompilerController : MonoBehaviour {

	public GameObject gliphGameObject;

	private GliphController[] gliphs;
	private bool compiling;
	private bool moving;
	public GameUnitConnector targetObject;

	private int programSize = 4;
	private float codeWindowHeight = 2f;
	private float startingHeight = .5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void activate(GameUnitConnector target ){
		
		if( compiling || moving ){
			return;
		}
		this.targetObject = target;
		PGScriptProcessor sc = target.myScript;
		programSize = sc.nodes.Count;
		
		compiling = true;
		moving = programSize > 0;

		gliphs = new GliphController[programSize];

		// Slots split the window evenly: with 4 nodes the step is 0.5, so glyphs fall from y 2.5
		// to 0.5, 1.0, 1.5 and 2.0.
		float step = codeWindowHeight / programSize;
		for(int i=0; i<programSize; i++){
			GameObject ob = Instantiate(gliphGameObject) as GameObject;
			GliphController h = ob.GetComponent<GliphController>();
			h.setGliph(sc.nodes[i].module.type);
			ob.transform.parent = transform;
			ob.transform.rotation = Quaternion.Euler(-90,0,0);
			gliphs[i] = h;
			Easing.easeVector3( new Vector3(0,startingHeight+codeWindowHeight,0) , new Vector3(0,startingHeight+step*i,0) , 3  , EasingType.InOutCubic ).setOnEasingProgressVector3( delegate(Easing es,Vector3 val){
				ob.transform.localPosition = val;
			}).setOnEasingComplete( delegate(){
				h.hover();
				moving = false;
				
			});

		}



	}

	public void deactivate(){
		if( !compiling || moving ){
			return;
		}
		compiling = false;
		moving = programSize > 0;
		PGScriptProcessor sc = targetObject.myScript;
		for(int i=0; i<programSize; i++){
			GliphController h = gliphs[i];
			// Each glyph's choice is written into its module type before the glyph flies off.
			sc.nodes[i].module.type = h.gliphIndex;
			Easing.easeVector3( h.transform.localPosition , new Vector3(0,startingHeight+codeWindowHeight,0) , 3  , EasingType.InOutCubic ).setOnEasingProgressVector3( delegate(Easing es,Vector3 val){
				h.transform.localPosition = val;
			}).setOnEasingComplete( delegate(){
				Destroy(h.gameObject);
				h.unHover();
				moving = false;
				
			});
			
		}
		MessageDispatcher.Self.sendMessage(MessageDispatcher.SENDER_UNKNOWN,targetObject.gameUnit.getID(),"PROGRAM",string.Empty);
	}
		                                   




}
