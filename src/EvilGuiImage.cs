/*
 * Shows one texture as a flat textured quad in the GUI. create adds this component, a mesh filter
 * and a renderer to a new GameObject, registers it under an optional parent and lays it out with
 * InitGui. beforePositioning can derive one side from the texture's aspect, beforeComponentChange
 * rebuilds the quad mesh, and onSkinChange and setImage put guiImage into the renderer material's
 * "_Diffuse" slot.
 */
using UnityEngine;

public class EvilGuiImage : EvilGuiComponent {
	
	public Material	guiMaterial;
	public Texture guiImage;
	
	protected Vector3 [] vertex;
	protected Vector2 [] uv;
	protected Vector3 [] normals;
	protected int [] faces;
	protected float sfactor;
	
	public EvilGuiImage(){
		
	}

	public static EvilGuiImage create(string name, Texture image,float x, float y,float w, float h)
	{
		return EvilGuiImage.create(name,image,x,y,w,h,null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
	}

	public static EvilGuiImage create(string name, Texture image,float x, float y,float w, float h,EvilGuiComponent parentComponent)
	{
		return EvilGuiImage.create(name,image,x,y,w,h,parentComponent, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
	}
		
	public static EvilGuiImage create(string name, Texture image,float x, float y,float w, float h,EvilGuiComponent parentComponent, EvilGuiComponent.Align verticalAlign, EvilGuiComponent.Align horizontalAlign)
	{
		EvilGui gui = EvilGui.instance();
		
  		GameObject gameObj = new GameObject();
		
		EvilGuiImage newGuiImage = (EvilGuiImage) gameObj.AddComponent("EvilGuiImage");
		// guiImage is assigned before the skin and layout calls because onSkinChange and
		// beforePositioning both read it.
		newGuiImage.guiImage = image;
		newGuiImage.setName(name);
		newGuiImage.attachTransform = newGuiImage.transform;
		newGuiImage.register(parentComponent);
		
  		// The mesh filter and renderer must exist before the skin and layout steps, since
  		// onSkinChange uses renderer and beforeComponentChange uses the MeshFilter's mesh.
  		gameObj.AddComponent("MeshFilter");
		gameObj.AddComponent("MeshRenderer");

		newGuiImage.setSkin("Generic");
		newGuiImage.InitGui(x,y,w,h, verticalAlign, horizontalAlign);
		newGuiImage.evilgui = gui;
		newGuiImage.gatherClicks = false;
		newGuiImage.transform.Rotate(0,0,0);
		return newGuiImage;
		}
	
	public override void onSkinChange( string skinName ) {
		
		guiMaterial = actualState.imageMaterial;

		renderer.material = guiMaterial;
		renderer.material.SetTexture("_Diffuse",guiImage);
		
		refresh();
	}
	

	void Start () {

	}
	
	public override void beforePositioning(){
		
		//calculate new height or width to keep image aspect
		float aspect = (float) guiImage.width / (float) guiImage.height;
		
		// A negative h or w makes that side follow the texture's aspect from the other side: a
		// 200x100 texture gives aspect 2, so with rw 150 and h below zero, rh becomes 75. If both
		// are negative, rh is derived first and rw then comes from that new rh.
		if (h < 0){
			rh = Mathf.RoundToInt(rw / aspect);
		}
		if (w < 0){
			rw = Mathf.RoundToInt(rh * aspect);
		}
	}

	public override void beforeComponentChange () {
		
		//grab dynamic referencies
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		mesh.Clear();
		
		vertex = new Vector3[4];
		faces = new int[6];
		uv = new Vector2[4];
		normals = new Vector3[4];
		
			
		// Only the extent matters here: the Map2D difference between the far corner and (rx, ry)
		// gives the quad's width in x and depth in z, and the quad is built from the local origin.
		Vector3 size = (Map2D((rx+rw),(ry+rh)) - Map2D(rx,ry));
			
		//do vertex piecework
		vertex[0] = new Vector3(0,0,0);
		vertex[1] = new Vector3(0,0,size.z);
		vertex[2] = new Vector3(size.x,0,size.z);
		vertex[3] = new Vector3(size.x,0,0);
		
		//do normals piecework
		normals[0] = new Vector3(0,1,0);
		normals[1] = new Vector3(0,1,0);
		normals[2] = new Vector3(0,1,0);
		normals[3] = new Vector3(0,1,0);

		//do faces piecework
		faces[0] = 0;
		faces[1] = 1;
		faces[2] = 2;
		faces[3] = 0;
		faces[4] = 2;
		faces[5] = 3;
		
		//do uv piecework
		uv[0] = new Vector2(0,0);
		uv[1] = new Vector2(0,1);
		uv[2] = new Vector2(1,1);
		uv[3] = new Vector2(1,0);
		
		mesh.vertices = vertex;
		mesh.uv = uv;
		mesh.uv1 = uv;
		mesh.uv2 = uv;
		mesh.triangles = faces;
		mesh.normals = normals;
		mesh.RecalculateBounds();
	}

	public override void onComponentChange(){}

	public void setImage(Texture2D image){
		this.guiImage = image;
		renderer.material.SetTexture("_Diffuse",guiImage);
		this.refresh();
	}
	
	public override void setColor(Color _color){
		renderer.material.color = _color;
	}
	
	public override Color getColor(){
		return renderer.material.color;
	}	
	
	public void OnDestroy(){
		guiImage = null;
	}
} // end of class EvilGuiImage
