/*
 * Fades the GUI camera's view to and from a solid color by drawing a tinted quad just in front of
 * it. Initialize, reached from Start and from each public fade call, takes the camera from EvilGui
 * and builds the quad once. The fade methods then drive the material's alpha through Easing
 * callbacks, sharing curFadeColor so FadeIn fades away whatever color the last FadeOutColor or
 * SetColor set. Update turns the three public flags into one-shot test calls.
 */
using UnityEngine;

public class EvilCameraManager :MonoBehaviour
{
// singleton stuff
    protected static EvilCameraManager _self;
    
    /// <summary>
    /// Lazily finds the scene instance on first access and caches it; if none exists it stays null,
    /// so the next access searches again.
    /// </summary>
    public static EvilCameraManager Self
    {
        get 
        {
            if (_self == null)
                _self = (EvilCameraManager)FindObjectOfType(typeof(EvilCameraManager));
         
            return _self;
        }
    }
    
    GameObject 			myPlane;
	Material 			myPlaneMat;
    Renderer 			myPlaneRenderer;
    bool planeVisible = false;
    public bool fadein;
    public bool fadeout;
    public bool setcolor;
    Color curFadeColor;
    
    Camera myCam;
        
	void Start ()
	{
		Initialize();
	}
	
	void Update ()
	{
	    
	    // Each flag is cleared right after use so the call runs once per toggle rather than every
	    // frame.
	    if (fadeout) {
	        FadeOutColor(Color.blue, 2.0f, EasingType.Linear);
	        fadeout=false;
	    }
	    if (fadein) {
	        FadeIn(2.0f, EasingType.Linear);
	        fadein=false;
	    }
	    if (setcolor) {
	        SetColor(Color.red);
	        setcolor=false;
	    }
	}

   public void Initialize()
	{
		// myCam doubles as the initialized flag, so repeated calls from every public method cost
		// only this check.
		if (myCam == null) {
		    myCam = EvilGui.Self.guiCamera;
            CreateMyPlane();
		}
	}
    
    void CreateMyPlane()
	{
		if (myPlane != null) return;
		
		myPlane = new GameObject("EvilGuiCameraFadePlane");
		myPlane.layer=LayerMask.NameToLayer("EvilGui");
  		int numPlanes = 3;
		Vector3[] newVertices = new Vector3[4 * numPlanes];
		Vector2[] newUV = new Vector2[4 * numPlanes];
		int[] newTriangles = new int[6 * numPlanes];
		Mesh pMesh = new Mesh();
		// Viewport coordinates from -0.1 to 1.1 make the quad 20% wider and taller than the screen
		// at the near clip plane, so its edges never show.
		Vector3 bottomLeft = myCam.ViewportToWorldPoint(new Vector3(-0.1f, -0.1f, myCam.nearClipPlane));
		Vector3 bottomRight = myCam.ViewportToWorldPoint(new Vector3(1.1f, -0.1f, myCam.nearClipPlane));
		Vector3 topLeft = myCam.ViewportToWorldPoint(new Vector3(-0.1f, 1.1f, myCam.nearClipPlane));
		Vector3 topRight = myCam.ViewportToWorldPoint(new Vector3(1.1f, 1.1f, myCam.nearClipPlane));
		AddPlane(newVertices, newTriangles, newUV, bottomLeft, bottomRight, topLeft, topRight);
		pMesh.vertices = newVertices;
		pMesh.uv = newUV;
		pMesh.triangles = newTriangles;
		pMesh.RecalculateNormals();
		// The new GameObject sits at the world origin, so the world-space corners work as local
		// vertices; parenting afterwards keeps that pose and makes the quad follow the camera.
		myPlane.transform.parent = myCam.transform;
		myPlane.AddComponent<MeshFilter>();
		MeshFilter 	meshFilter 				= myPlane.GetComponent<MeshFilter>();
		meshFilter.mesh = pMesh;
		// add MeshRenderer
		myPlaneRenderer = myPlane.AddComponent<MeshRenderer>();
		myPlaneRenderer.castShadows 		= false;
		myPlaneRenderer.receiveShadows 	= false;
		// add a material
		Material templateMaterial 			= Resources.Load("DistributionPlaneMat", typeof(Material)) as Material;
		myPlaneMat 						= Instantiate(templateMaterial) as Material;
		myPlaneMat.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.0f));
		// Starts as transparent white and hidden until a fade or SetColor enables the renderer.
		myPlaneRenderer.enabled 			= false;
		// assign material
		MeshRenderer MR  = myPlane.GetComponent<MeshRenderer>();
		MR.material = myPlaneMat;
	}    
	
	void AddPlane(Vector3[] newVertices, int[] newTriangles, Vector2[] newUV, Vector3 _BL, Vector3 _BR, Vector3 _TL, Vector3 _TR)
	{
		int VertexIndex = 0;
		int TriangleIndex = 0;
		int UVindex = 0;
		// vertices
		newVertices[VertexIndex] = _TL;
		VertexIndex++;
		newVertices [VertexIndex] = _BL;
		VertexIndex++;
		newVertices [VertexIndex] = _TR;
		VertexIndex++;
		newVertices [VertexIndex] = _BR;
		VertexIndex++;
		//triangles
		newTriangles [TriangleIndex] = 0;
		TriangleIndex++;
		newTriangles [TriangleIndex] = 2;
		TriangleIndex++;
		newTriangles [TriangleIndex] = 3;
		TriangleIndex++;
		newTriangles [TriangleIndex] = 0;
		TriangleIndex++;
		newTriangles [TriangleIndex] = 3;
		TriangleIndex++;
		newTriangles [TriangleIndex] = 1;
		TriangleIndex++;
		// uv coords
		newUV [UVindex] = new Vector2(0, 0);
		UVindex++;
		newUV [UVindex] = new Vector2(1, 0);
		UVindex++;
		newUV [UVindex] = new Vector2(0, 1);
		UVindex++;
		newUV [UVindex] = new Vector2(1, 1);
		UVindex++;
	}

    /// <summary>
    /// Fade to color
    /// </summary>
    public Easing FadeOutColor(Color _col, float _time, EasingType _easingType)
    {
       Initialize();
       // Alpha rises from 0 to 1. The start callback stores _col with zero alpha in curFadeColor
       // and shows the plane, and each progress step reuses that rgb with the eased alpha. The
       // Easing is returned so callers can attach more callbacks.
       return Easing.easeFloat(0.0f, 1.0f, _time, _easingType).
            setOnEasingProgressFloat((es,val)=>{myPlaneMat.SetColor("_Color", new Color(curFadeColor.r,curFadeColor.g,curFadeColor.b,val));} ).
           setOnEasingStart(()=>{curFadeColor=new Color(_col.r,_col.g,_col.b,0.0f);myPlaneRenderer.enabled = true; myPlaneMat.SetColor("_Color",curFadeColor );});
    }

    /// <summary>
    /// Set color of the fader
    /// </summary>
    public void SetColor(Color _col)
    {
       Initialize();
       curFadeColor=new Color(_col.r,_col.g,_col.b,1.0f);
       myPlaneMat.SetColor("_Color",curFadeColor );
       myPlaneRenderer.enabled = true;
    }

   /// <summary>
    ///   function for the alpha fade
    /// </summary>       
    public Easing FadeIn(float _time, EasingType _easingType = EasingType.Linear)
    {
	   
       Initialize();
	   myPlaneRenderer.enabled = true;
       // Alpha falls from 1 to 0 using curFadeColor's rgb, which is black if no color was set
       // before; the plane is hidden again on completion.
       return Easing.easeFloat(1.0f, 0.0f, _time, _easingType).
           setOnEasingProgressFloat((es, val) => {myPlaneMat.SetColor("_Color",new Color(curFadeColor.r,curFadeColor.g,curFadeColor.b,val));} ).
           setOnEasingComplete(()=>{myPlaneRenderer.enabled = false;});
    }
}
