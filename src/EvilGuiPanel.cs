/*
 * Draws a resizable background panel as a nine-slice mesh made of four fixed corner quads, top,
 * bottom, left and right strips tiled along their length, and a tiled middle grid. onStateChange
 * and onSkinChange load texture, material, colour and border size from the current state and set
 * firstTime, so the next drawPlane also pushes material, texture and colour to the renderer.
 * onComponentChange calls drawPlane with rw and rh. Tiles repeat the texture's inner region at its
 * own size, and the last tile in each direction is cut short in both geometry and uv rather than
 * stretched.
 */
using UnityEngine;

public class EvilGuiPanel : EvilGuiComponent {
	
	bool firstTime = true;
	
	public int borderSize = 64;
	public Texture2D guiSkin;
	public Material	guiMaterial;
	
	protected int texture_size_x;
	protected int texture_size_y;
	
	/// <summary>
	/// Colour applied on the first draw after a state or skin change. setColor overrides it only
	/// until the next such change reloads it from the state.
	/// </summary>
	private Color newColor;
	
	public EvilGuiPanel(){
		
	}
	
	public static EvilGuiPanel create(string name, float x, float y,float w, float h)
	{
		return EvilGuiPanel.create(name,x,y,w,h,null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
	}

	public static EvilGuiPanel create(string name, float x, float y,float w, float h,EvilGuiComponent parentComponent)
	{
		return EvilGuiPanel.create(name,x,y,w,h,parentComponent, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
	}
		
	public static EvilGuiPanel create(string name, float x, float y,float w, float h,EvilGuiComponent parentComponent, EvilGuiComponent.Align verticalAlign, EvilGuiComponent.Align horizontalAlign)
	{
		
		EvilGui gui = EvilGui.instance();
		
  		GameObject gameObj = new GameObject();

  		gameObj.AddComponent("MeshFilter");
  		gameObj.AddComponent("MeshRenderer");
		
		EvilGuiPanel newGuiPanel = (EvilGuiPanel) gameObj.AddComponent("EvilGuiPanel");
		
		newGuiPanel.setName(name);

		newGuiPanel.setSkin("Generic");
  		 
		//position centered & Register click
		newGuiPanel.InitGui(x,y,w,h, verticalAlign, horizontalAlign);
		newGuiPanel.evilgui = gui;
		newGuiPanel.attachTransform = newGuiPanel.transform;
		newGuiPanel.register(parentComponent);
		
		return newGuiPanel;
	}//end of create

	public override void onStateChange(GuiState state){
		guiSkin = actualState.backGroundTexture;
		guiMaterial = actualState.backGroundMaterial;
		newColor = actualState.backGroundColor;
		borderSize = actualState.backGroundBorderSize;
		
		if(guiSkin != null){
			texture_size_x = guiSkin.width;
			texture_size_y = guiSkin.height;
		}
		
		base.onStateChange(state);
		firstTime = true;
		refresh();
	}
	
	public override void onSkinChange( string skinName ) {
		
		guiSkin = actualState.backGroundTexture;
		guiMaterial = actualState.backGroundMaterial;
		newColor = actualState.backGroundColor;
		borderSize = actualState.backGroundBorderSize;
		
		if(guiSkin){
			texture_size_x = guiSkin.width;
			texture_size_y = guiSkin.height;
		}
		
		firstTime = true;
		refresh();
	}
	
	
	// Use this for initialization
	void Start () {
		
	} // end of start

	
	public void drawPlane(int _x,int _y,int _w, int _h){
		
		guiCamera.orthographicSize = 100.1f;
		
		//min size is 2 times the bordersize
		_w = Mathf.Max(_w,actualState.backGroundBorderSize*2);
		// Clamping to twice the state's border size keeps the middle width and height at zero or
		// more; borderSize holds that same value after each state or skin change.
		_h = Mathf.Max(_h,actualState.backGroundBorderSize*2);
		
		//without a background texture a single tile fills the middle
		if(guiSkin == null){
			// With _w 300 and borderSize 16, texture_size_x becomes 300, so the middle and
			// texture-middle extents match and tilesx is 1. The +1 keeps the texture middle above
			// zero when _w is exactly twice the border.
			texture_size_x = Mathf.Max(_w,borderSize*2+1);
			texture_size_y = Mathf.Max(_h,borderSize*2+1);
		}
		
		Vector3 [] vertex;
		Vector2 [] uv;
		int [] faces;
				
		Vector3 ZERO = Map2D(0,0);
		Vector3 BOTRIGHT = Map2D(_w,_h);
		Vector3 INSIDE_SIZE = Map2D(_w - borderSize*2, _h - borderSize*2);
		Vector3 INSIDE_TEXTURESIZE = Map2D(texture_size_x-borderSize*2,texture_size_y-borderSize*2); 
		
		
		Vector3 size = BOTRIGHT - ZERO;
		Vector3 middleSize = INSIDE_SIZE - ZERO;
		Vector3 middleTextureSize = INSIDE_TEXTURESIZE - ZERO;
		
		// Border thickness in mesh units is its share of the panel: with _w 300 and borderSize 16,
		// border_size_x is 16/300 of size.x.
		float border_size_x = (size.x * borderSize) / (float)(_w);
		float border_size_y = (size.z * borderSize) / (float)(_h);

		// In uv space the border is its share of the texture: 16 on a 64-wide texture gives 0.25,
		// so the texture's middle spans u 0.25 to 0.75.
		float border_size_x_pc = (float) borderSize / (float) texture_size_x;
		float border_size_y_pc = (float) borderSize / (float) texture_size_y;

		//calculate the max number of tiles
		
		float tilesx = middleSize.x / middleTextureSize.x;
		int tilesx_up = (int) Mathf.Ceil(tilesx);
		float tilesx_rest = Mathf.Floor(tilesx);
		float lastTile_x = tilesx - tilesx_rest;
		
		float tilesy = middleSize.z / middleTextureSize.z;
		int tilesy_up = (int) Mathf.Ceil(tilesy);
		float tilesy_rest = Mathf.Floor(tilesy);
		float lastTile_y = tilesy - tilesy_rest;
		
		// Vertex count: 16 for the 4 by 4 grid, 8 per top/bottom column, 8 per left/right row and
		// 4 per middle tile. faces later reserves 24, 12, 12 and 6 indices for the same parts.
		vertex = new Vector3[16 + (8 * tilesx_up) + (8 *  tilesy_up) + (4 * tilesx_up * tilesy_up)];
		uv = new Vector2[16 + (8 * tilesx_up) + (8 *  tilesy_up) + (4 * tilesx_up * tilesy_up)];
			
		//do vertex piecework
		vertex[0] = new Vector3(0,0,0);  				//quad 0 -> corners
		vertex[1] = new Vector3(0 + border_size_x,0,0);
		vertex[2] = new Vector3(size.x - border_size_x ,0,0);
		vertex[3] = new Vector3(size.x,0,0);
		
		vertex[4] = new Vector3(0,0,0 + border_size_y);
		vertex[5] = new Vector3(0 + border_size_x,0,0 + border_size_y);
		vertex[6] = new Vector3(size.x - border_size_x,0,0 + border_size_y);
		vertex[7] = new Vector3(size.x,0,0 + border_size_y);

		vertex[8] = new Vector3(0,0, size.z - border_size_y);
		vertex[9] = new Vector3(0 + border_size_x,0,size.z - border_size_y);
		vertex[10] = new Vector3(size.x - border_size_x,0,size.z - border_size_y);
		vertex[11] = new Vector3(size.x,0,size.z - border_size_y);
			
		vertex[12] = new Vector3(0,0,size.z);
		vertex[13] = new Vector3(0 + border_size_x,0,size.z);
		vertex[14] = new Vector3(size.x - border_size_x,0,size.z);
		vertex[15] = new Vector3(size.x,0,size.z);
		
		//assign uv (from texture [0..1]) mappings
		
		//panel texture -> top,left face
		uv[0] = new Vector2(0,0);
		uv[1] = new Vector2(border_size_x_pc,0);
		uv[2] = new Vector2(1-border_size_x_pc,0);
		uv[3] = new Vector2(1,0);
		
		uv[4] = new Vector2(0,border_size_y_pc);
		uv[5] = new Vector2(border_size_x_pc,border_size_y_pc);
		uv[6] = new Vector2(1-border_size_x_pc,border_size_y_pc);
		uv[7] = new Vector2(1,border_size_y_pc);
		
		uv[8] = new Vector2(0,1-border_size_y_pc);
		uv[9] = new Vector2(border_size_x_pc,1-border_size_y_pc);
		uv[10] = new Vector2(1-border_size_x_pc,1-border_size_y_pc);
		uv[11] = new Vector2(1,1-border_size_y_pc);
		
		uv[12] = new Vector2(0,1);
		uv[13] = new Vector2(border_size_x_pc,1);
		uv[14] = new Vector2(1-border_size_x_pc,1);
		uv[15] = new Vector2(1,1);
		
		//grab faces and split in two tringles
		faces = new int[24 + (12*tilesx_up) + (12*tilesy_up) + (6*tilesx_up*tilesy_up) ];
		
		//draw quad support
		faces[0] = 0;
		faces[1] = 1;
		faces[2] = 5;

		faces[3] = 0;
		faces[4] = 5;
		faces[5] = 4;
	
		faces[6] = 2;
		faces[7] = 3;
		faces[8] = 7;
		faces[9] = 2;
		faces[10] = 7;
		faces[11] = 6;
	
		faces[12] = 8;
		faces[13] = 9;
		faces[14] = 13;
		
		faces[15] = 8;
		faces[16] = 13;
		faces[17] = 12;
	
		faces[18] = 10;
		faces[19] = 11;
		faces[20] = 15;
		faces[21] = 10;
		faces[22] = 15;
		faces[23] = 14;

		//grab additional vertex quad
		for (int i=0;i<tilesx_up;i++){
			// Column i of the top and bottom strips owns vertices 16+8i to 16+8i+7 and indices
			// from 24+12i. The first four form the strip at z 0 to border, and the last four the
			// strip at size.z minus border to size.z.
			int vert_ind = 16 + (i * 8);
			int tria_ind = 24 + (i * 12);
			
			float wrest = lastTile_x;
			// Every column but the last is full width. The last uses lastTile_x unless that is 0,
			// which means the middle divides evenly.
			if(  i < tilesx_up-1 || (i==tilesx_up-1 && lastTile_x==0) ){
				wrest = 1;
			}
			
			//adding squizeedd version			
			vertex[vert_ind] = new Vector3(border_size_x + middleTextureSize.x*(i),0,0);
			vertex[vert_ind+1] = new Vector3(border_size_x + middleTextureSize.x*(i) + (middleTextureSize.x * wrest),0,0);
			vertex[vert_ind+2] = new Vector3(border_size_x + middleTextureSize.x*(i),0,border_size_y);
			vertex[vert_ind+3] = new Vector3(border_size_x + middleTextureSize.x*(i) + (middleTextureSize.x * wrest),0,border_size_y);
	
			vertex[vert_ind+4] = new Vector3(border_size_x + middleTextureSize.x*(i),0,size.z - border_size_y);
			vertex[vert_ind+5] = new Vector3(border_size_x + middleTextureSize.x*(i) + (middleTextureSize.x * wrest),0,size.z - border_size_y);
			vertex[vert_ind+6] = new Vector3(border_size_x + middleTextureSize.x*(i),0,size.z);
			vertex[vert_ind+7] = new Vector3(border_size_x + middleTextureSize.x*(i) + (middleTextureSize.x * wrest),0,size.z);
			
			//adding uv mapping
			float u_width = 1 - border_size_x_pc*2;
		
			uv[vert_ind] = new Vector2(border_size_x_pc,0);
			uv[vert_ind+1] = new Vector2(border_size_x_pc+(u_width*wrest),0);
			uv[vert_ind+2] = new Vector2(border_size_x_pc,border_size_y_pc);
			uv[vert_ind+3] = new Vector2(border_size_x_pc+(u_width*wrest),border_size_y_pc);
			
			uv[vert_ind+4] = new Vector2(border_size_x_pc,1-border_size_y_pc);
			uv[vert_ind+5] = new Vector2(border_size_x_pc+(u_width*wrest),1-border_size_y_pc);
			uv[vert_ind+6] = new Vector2(border_size_x_pc,1);
			uv[vert_ind+7] = new Vector2(border_size_x_pc+(u_width*wrest),1);
			
			//add to faces
			faces[tria_ind] = vert_ind;
			faces[tria_ind+1] = vert_ind+1;
			faces[tria_ind+2] = vert_ind+3;
			faces[tria_ind+3] = vert_ind;
			faces[tria_ind+4] = vert_ind+3;
			faces[tria_ind+5] = vert_ind+2;
			
			faces[tria_ind+6] = vert_ind+4;
			faces[tria_ind+7] = vert_ind+5;
			faces[tria_ind+8] = vert_ind+7;
			faces[tria_ind+9] = vert_ind+4;
			faces[tria_ind+10] = vert_ind+7;
			faces[tria_ind+11] = vert_ind+6;
			
		}//end of for tilesx_up
		
		for (int i=0;i<tilesy_up;i++){
			
			// Left and right strips come after the top and bottom ones in the arrays. Row i starts
			// at z border_size_y plus i tiles, with one quad at x 0 to border and one at size.x
			// minus border to size.x.
			int vert_ind = 16 + (tilesx_up * 8) + (i * 8);
			int tria_ind = 24 + (tilesx_up * 12) + (i * 12);
			
			float wrest = lastTile_y;
			if(  i < tilesy_up-1 || (i==tilesy_up-1 && lastTile_y==0) ){
				wrest = 1;
			}
				
				//check for overindex
			if(vert_ind >= vertex.Length) continue;
			
			//adding squeezed
			vertex[vert_ind] = new Vector3(0,0,border_size_y + middleTextureSize.z * i);
			vertex[vert_ind+1] = new Vector3(border_size_x,0,border_size_y + middleTextureSize.z * i);
			vertex[vert_ind+2] = new Vector3(0,0,border_size_y + middleTextureSize.z * i + (middleTextureSize.z * wrest) );
			vertex[vert_ind+3] = new Vector3(border_size_x,0,border_size_y + middleTextureSize.z * i + (middleTextureSize.z * wrest));
			
			vertex[vert_ind+4] = new Vector3(size.x - border_size_x,0,border_size_y + middleTextureSize.z * i);
			vertex[vert_ind+5] = new Vector3(size.x,0,border_size_y + middleTextureSize.z * i);
			vertex[vert_ind+6] = new Vector3(size.x - border_size_x,0,border_size_y + middleTextureSize.z * i + (middleTextureSize.z * wrest));
			vertex[vert_ind+7] = new Vector3(size.x,0,border_size_y + middleTextureSize.z * i + (middleTextureSize.z * wrest) );
			
			//adding uv mapping
			float v_height = 1 - border_size_y_pc*2;

			// v runs from border_size_y_pc over the texture middle, shortened by wrest for the
			// last row like u in the strips above.
			uv[vert_ind] = new Vector2(0,border_size_y_pc);
			uv[vert_ind+1] = new Vector2(border_size_x_pc,border_size_y_pc);
			uv[vert_ind+2] = new Vector2( 0,border_size_y_pc+(v_height*wrest) );
			uv[vert_ind+3] = new Vector2( border_size_x_pc,border_size_y_pc+(v_height*wrest));
			
			uv[vert_ind+4] = new Vector2( 1-border_size_x_pc,border_size_y_pc);
			uv[vert_ind+5] = new Vector2( 1,border_size_y_pc );
			uv[vert_ind+6] = new Vector2( 1-border_size_x_pc,border_size_y_pc+(v_height*wrest) );
			uv[vert_ind+7] = new Vector2( 1,border_size_y_pc+(v_height*wrest) );
			
			//add to faces
			faces[tria_ind] = vert_ind;
			faces[tria_ind+1] = vert_ind+1;
			faces[tria_ind+2] = vert_ind+3;
			
			faces[tria_ind+3] = vert_ind;
			faces[tria_ind+4] = vert_ind+3;
			faces[tria_ind+5] = vert_ind+2;

			faces[tria_ind+6] = vert_ind+4;
			faces[tria_ind+7] = vert_ind+5;
			faces[tria_ind+8] = vert_ind+7;
			
			faces[tria_ind+9] = vert_ind+4;
			faces[tria_ind+10] = vert_ind+7;
			faces[tria_ind+11] = vert_ind+6;
			
		}//end of for tilesy_up
		
		//do the fill part
		for (int y=0;y<tilesx_up;y++){
			// The outer y walks the tilesx_up columns and the inner x walks the tilesy_up rows, so
			// tile (y, x) starts 4 times (y times tilesy_up plus x) vertices past the strips.
			for (int x = 0; x<tilesy_up;x++){
			
			int vert_ind = 16 + (tilesx_up * 8) + (tilesy_up * 8) + (y * tilesy_up*4) + (x*4);
			int tria_ind = 24 + (tilesx_up * 12) + (tilesy_up * 12) + (y * tilesy_up*6) + (x*6);
			
			float wrest = lastTile_y;
			float wrest_w = lastTile_x;
			// wrest shortens the last row and wrest_w the last column, and each stays 1 when the
			// division is exact.
			if(  x < tilesy_up-1 || (x==tilesy_up-1 && lastTile_y==0) ){
				wrest = 1;
			}
			if(  y < tilesx_up-1 || (y==tilesx_up-1 && lastTile_x==0) ){
				wrest_w = 1;
			}
			
			//adding sliceeeed again!
			vertex[vert_ind] = new Vector3( border_size_x + middleTextureSize.x*y, 0 , border_size_y + middleTextureSize.z*x );
			vertex[vert_ind+1] = new Vector3( border_size_x + middleTextureSize.x*y + (middleTextureSize.x*wrest_w), 0 , border_size_y + middleTextureSize.z*x );
			vertex[vert_ind+2] = new Vector3( border_size_x + middleTextureSize.x*y , 0 , border_size_y + middleTextureSize.z*x + (middleTextureSize.z*wrest) );
			vertex[vert_ind+3] = new Vector3( border_size_x + middleTextureSize.x*y + (middleTextureSize.x*wrest_w), 0 , border_size_y + middleTextureSize.z*x + (middleTextureSize.z*wrest));

			faces[tria_ind] = vert_ind;
			faces[tria_ind+1] = vert_ind+1;
			faces[tria_ind+2] = vert_ind+3;
			faces[tria_ind+3] = vert_ind;
			faces[tria_ind+4] = vert_ind+3;
			faces[tria_ind+5] = vert_ind+2;
			
			//add uv mapping
			float u_width = 1 - border_size_x_pc*2;
			float v_height = 1 - border_size_y_pc*2;
			
			uv[vert_ind] = new Vector2(border_size_x_pc,border_size_y_pc);
			uv[vert_ind+1] = new Vector2(border_size_x_pc+(u_width*wrest_w),border_size_y_pc);
			uv[vert_ind+2] = new Vector2(border_size_x_pc , border_size_y_pc+(v_height*wrest) );
			uv[vert_ind+3] = new Vector2(border_size_x_pc+(u_width*wrest_w), border_size_y_pc+(v_height*wrest));
			
			}//end of for tilesy_up
		}//end of for tilesx_up
		
		//grab dynamic referencies
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		// The old mesh is cleared before the new arrays are assigned, since vertex and index
		// counts change with the tile counts.
		mesh.Clear();
		
		mesh.vertices = vertex;
		mesh.uv = uv;
		mesh.triangles = faces;
		
		// Material, texture and colour are pushed only on the first draw after onStateChange or
		// onSkinChange, and later redraws just replace the mesh.
		if (firstTime){		
			//Set material & push up
			renderer.material = guiMaterial;
			renderer.material.SetTexture("_Diffuse",guiSkin);
			renderer.material.SetColor( "_Color", newColor );
			firstTime = false;
		}
		guiCamera.orthographicSize = 100;
	
	}
	
	public override void onComponentChange(){
		drawPlane(rx,ry,rw,rh);
	}
	
	public override void setColor(Color _color){
		// The colour is kept in newColor too, but onStateChange and onSkinChange replace it with
		// the state's colour.
		newColor = _color;
		renderer.material.SetColor("_Color",newColor);
	}
	
	public override Color getColor(){
		if( this.renderer == null || this.renderer.material == null ){
			return Color.yellow;	
		}
		return renderer.material.GetColor("_Color");
	}
} // end of the class
