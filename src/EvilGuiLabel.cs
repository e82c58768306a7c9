/*
 * Renders a text string as one mesh of per-character quads taken from a bitmap font. The skin's
 * current state supplies material, font, base font size, colour, alignment, kerning and line
 * spacing, and fontSize is that base size times _fontScale. beforeComponentChange lays the
 * characters out line by line through buildCharQuad, then writes the resulting width and height
 * back to w and h. beforeUpdate keeps width and height in absolute coordinates to match.
 */
using UnityEngine;

public class EvilGuiLabel : EvilGuiComponent {
	
	public Material	guiMaterial;
	public string text;
	
	public int fontSize;
	protected int oldFontSize;
	
	public EvilGuiFont font;
	public float _fontScale = 1;
	
	public float fontScale{
		get { return _fontScale; }
		set { setFontScale(value); }
	}
	
	protected Vector3 [] vertex;
	protected Vector2 [] uv;
	protected int [] faces;
	protected float sfactor;
	
	private Mesh mesh ;
	private string oldText;
	private int tripos;
	private int facpos;
	private Vector3 posZero;
	private Vector3 startPos;
	private Vector3 size;
	
	public EvilGuiLabel(){
		
	}
	
	public static EvilGuiLabel create(string name, string text, float x, float y)
	{
		return EvilGuiLabel.create(name,text,x,y,null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
	}

	public static EvilGuiLabel create(string name, string text, float x, float y,EvilGuiComponent parentComponent)
	{
		return EvilGuiLabel.create(name,text,x,y,parentComponent, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
	}

	public static EvilGuiLabel create(string name, string text, float x, float y,EvilGuiComponent parentComponent, EvilGuiComponent.Align verticalAlign, EvilGuiComponent.Align horizontalAlign)
	{
		EvilGui gui = EvilGui.instance();

  		GameObject gameObj = new GameObject();

		EvilGuiLabel newGuiLabel = (EvilGuiLabel) gameObj.AddComponent("EvilGuiLabel");
		newGuiLabel.setName(name);
		
  		gameObj.AddComponent("MeshFilter");
		gameObj.AddComponent("MeshRenderer");
		
		newGuiLabel.setSkin("Generic");
		// Text is set before InitGui, which gets a zero size, because width and height are
		// computed from the text when the mesh is built.
		newGuiLabel.setText(text);
	
		newGuiLabel.InitGui(x,y,0,0, verticalAlign, horizontalAlign);
		newGuiLabel.evilgui = gui;
		newGuiLabel.gatherClicks = false;
		newGuiLabel.attachTransform = newGuiLabel.transform;
		newGuiLabel.register(parentComponent);
		newGuiLabel.attachTransform.Rotate(0,0,0);
		newGuiLabel.Update();
		newGuiLabel.changed = true;
	
		return newGuiLabel;
	}//end of create
	
	public override void onSkinChange( string skinName ) {
		
		guiMaterial = actualState.textMaterial;
		
		// fontSize is floored: a state size of 24 with scale 1.5 gives 36, and with scale 1.1
		// gives 26.
		fontSize = Mathf.FloorToInt(actualState.textFontSize * _fontScale);
		
		font = EvilGui.instance().getFont(actualState.textFont);
		
		renderer.material = guiMaterial;
		renderer.material.SetTexture("_Diffuse",font.fontTexture);
		
		renderer.material.SetColor("_Color",actualState.textColor);
		
		verticalAlign = actualState.textVerticalAlign;
		horizontalAlign = actualState.textHorizontalAlign;
		
		refresh();
	}
	
	public void setAlignment(EvilGuiComponent.Align _valign, EvilGuiComponent.Align _halign){
		verticalAlign = _valign;
		horizontalAlign = _halign;
		refresh();
	}

	void Start () {
		
	}
	
	public void setFontScale(float scale){
		_fontScale = scale;
		fontSize = Mathf.FloorToInt(actualState.textFontSize * _fontScale);
		refresh();
	}
	
	public override void beforeUpdate(){
		//replace relative coords with absolute
		coordsType_W = EvilGuiComponent.CoordsType.Absolute;
		coordsType_H = EvilGuiComponent.CoordsType.Absolute;
	}
	
	public override void beforeComponentChange(){
		
		// Rebuilding is skipped when text and fontSize match the last build and changed is not
		// set.
		if(text == oldText && fontSize == oldFontSize && !changed) return;
		
		oldFontSize = fontSize;
		oldText = text;
		int len = 0;
		if(text!=null) len = text.Length;
		vertex = new Vector3[len*4];
		faces = new int[len*6];
		uv = new Vector2[len*4];
	
		//grab dynamic referencies
		mesh = GetComponent<MeshFilter>().mesh;
		
		mesh.Clear();
	
		int posx = 0;
		int posy = 0;
		int maxh = 0;
		int maxw = 0;
		// sfactor scales font metrics from the font's base size: fontSize 32 on a base size of 16
		// gives 2.
		sfactor = (float)fontSize / font.getBaseSize();
	
		// Null text leaves the mesh cleared and empty.
		if(text == null) return;
		
		//first, grab width and height of the entire string
		int newlines = text.Split('\n').Length;
		// posy starts at the full text height, and each newline subtracts one line height: base
		// 16, sfactor 2, line spacing 4 and two lines give 72, then 36 after the newline.
		posy = Mathf.RoundToInt( font.getBaseSize() * sfactor * newlines ) + actualState.textLineSpacing * newlines;
		
		//create vertexes
		vertex = new Vector3[text.Length*4];
		faces = new int[text.Length*6];
		uv = new Vector2[text.Length*4];
		
		for(int e=0;e<text.Length;e++){
			EvilGuiChar ch = font.getChar(text[e].ToString());
			if(text[e]== '\n'){
				posx = 0;
				posy = posy - Mathf.RoundToInt(font.getBaseSize() * sfactor) - actualState.textLineSpacing;
				maxh = 0;
			}else if(text[e]==' '){ 
				// A space draws nothing and advances by 0.3 of the scaled base size plus kerning.
				// Spaces and newlines leave their four vertices and six indices at zero, so those
				// triangles have no area.
				posx+= Mathf.RoundToInt(font.getBaseSize() * 0.3f * sfactor) + actualState.textKerning;
			}else{
				buildCharQuad(posx, posy, ch, e);
				posx+= Mathf.RoundToInt(ch.width * sfactor) + actualState.textKerning;
			} //end of char
			maxh = Mathf.Max(maxh , Mathf.RoundToInt(ch.height * sfactor) + Mathf.RoundToInt(ch.yoffset * sfactor) , fontSize );
			rw = maxw = Mathf.Max(maxw, posx , Mathf.RoundToInt(ch.width * sfactor) );
			
		} //end of string
		
		rh = Mathf.RoundToInt( font.getBaseSize() * sfactor * newlines ) + actualState.textLineSpacing * newlines;
		
		w = rw;
		h = rh;
		
		mesh.vertices = vertex;
		mesh.uv = uv;
		mesh.triangles = faces;
		mesh.name = name;

	}
	
	void buildCharQuad(int x, int y, EvilGuiChar ch, int pos){
		// Character e owns vertices 4e to 4e+3 and indices 6e to 6e+5, so mesh slots match string
		// positions.
		tripos = 4 * pos;
		facpos = 6 * pos;
		
		posZero = Map2D(0, 0);
		
		// Subtracting Map2D(0,0) turns mapped points into offsets. The glyph's corner is placed
		// its scaled height plus scaled yoffset under posy: height 10 and yoffset 2 at sfactor 2
		// give y minus 24.
		startPos = Map2D(x, (y-Mathf.RoundToInt(ch.height * sfactor) - Mathf.RoundToInt(ch.yoffset * sfactor) ) ) - posZero;
		size = Map2D(Mathf.RoundToInt(ch.width * sfactor) , Mathf.RoundToInt(ch.height * sfactor) ) - posZero;

		vertex[tripos] = new Vector3(startPos.x,0,startPos.z);
		vertex[tripos+1] = new Vector3(startPos.x+size.x,0,startPos.z);
		vertex[tripos+2] = new Vector3(startPos.x,0,startPos.z+size.z);
		vertex[tripos+3] = new Vector3(startPos.x+size.x, 0, startPos.z+size.z);
		
		faces[facpos] = tripos;
		faces[facpos+1] = tripos+1;
		faces[facpos+2] = tripos+3;
		faces[facpos+3] = tripos;
		faces[facpos+4] = tripos+3;
		faces[facpos+5] = tripos+2;
		
		uv[tripos] = ch.uv3;
		uv[tripos+1] = ch.uv4;
		uv[tripos+2] = ch.uv1;
		uv[tripos+3] = ch.uv2;
		
	}
	

	public void setText(string _text){
		this.text = _text;
		changed = true;
	}
	
	public void setFontSize(float size){
		//if it's used absolute size, store in textstate size in abs mode
		if(_coordsType_H == EvilGuiComponent.CoordsType.Absolute){
			this.fontSize = Mathf.RoundToInt(size * _fontScale);
			actualState.textFontSize = this.fontSize;
		}else{
			// this is a bit more complex, but cool
			int ph = Screen.height;
			if(parentComponent!=null) ph = parentComponent.rh;
			//calculate what will be the absolute size
			this.fontSize = Mathf.RoundToInt(size * ph);
		}
		refresh();
	}
	
	public override void setColor(Color _color){
		renderer.material.color = _color;
	}
	
	public override Color getColor(){
		return renderer.material.color;;
	}
} // end of class EvilGuiLabel
