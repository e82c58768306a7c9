/*
 * Keeps the main orthographic camera following a target inside rectangular scene bounds, with
 * smoothed position and zoom. AttachToScene must run first: it reads the bounds from the
 * '#extents' child of a scene object, takes the main camera and sets initialized. Until then, or
 * while stopped, Update does nothing. Each frame Update eases toward the target plus offset and
 * clamps the view inside the bounds. It then eases the zoom multiplier and rejects any size that
 * would show more than the scene.
 */
using UnityEngine;

public class CameraMan : MonoBehaviour {
	protected static CameraMan _self;
	/// <summary>
	/// Finds the first CameraMan in the scene on first access and caches it; the property returns
	/// null if none exists.
	/// </summary>
	public static CameraMan S
	{
		get
		{
			if(_self == null)
				_self = GameObject.FindObjectOfType(typeof(CameraMan)) as CameraMan;
			return _self;
		}
	}
	
	/// <summary>
	/// ___________SCENE_________
	/// </summary>
	public bool ______SCENE______;
	/// <summary>
	/// bordi della scena
	/// </summary>
	public float sTop, sBottom, sLeft, sRight, sWidth, sHeight;
	
	public float defaultCameraSize = 6.0f;
	/// <summary>
	/// //quale scena seguo
	/// </summary>
	public string currentScene = string.Empty;

	
	
	/// <summary>
	/// _____________CAMERA______
	/// </summary>
	public bool ______CAMERA_____;
	public float cameraWidthInWorldUnits, cameraHeightInWorldUnits;

	/// <summary>
	/// ________TARGET__________________
	/// </summary>
	public bool ______TARGET_____;
	/// <summary>
	/// target da seguire
	/// </summary>
	public Transform target;
	public Vector3 offset;
	public float smoothFollowTime, smoothZoomTime;

	/// <summary>
	/// ____________DEBUG_______
	/// </summary>
	public bool ______DEBUG_____;
	public bool initialized;
	/// <summary>
	/// Are we setting the zoom?
	/// </summary>
	private bool settingZoom;
	/// <summary>
	/// currentZoom multiplies defaultCameraSize, so 1 is the default framing and larger values show
	/// more of the scene.
	/// </summary>
	public float currentZoom, wantedZoom;
	private float zoomVelocity;
	public bool stopped;
	public Camera myCam;
	private Vector3 camBLW, camTRW;
	


	private Vector3 followVelocity;
	
	void Start () {
	}
	
	#region Public Methods
	
	/// <summary>
	/// ridimensiona la camera per renderla piu' nitida in base alle proporzioni dello schermo
	/// non ha niente a che fare con le proporzioni del device
	/// </summary>
	/// <param name="_camerasize">Camerasize.</param>
	public void SetCameraSize(float _camerasize) {
		// Screens wider than 3:2 use the given size and narrower ones get 20% more. For example, a
		// size of 6 stays 6 at 16:9 but becomes 7.2 at 4:3.
		float ratio = (float)Screen.width / Screen.height;
		if(ratio > 1.5f)
			defaultCameraSize = _camerasize;
		else
			defaultCameraSize = _camerasize * 1.2f;
		if(myCam != null)
			myCam.orthographicSize = defaultCameraSize;
	}
	
	//attach this camera to this scene,
	//give al the topbottomleftright bounds, it will adapt to every device
	public void AttachToScene(string _sceneName) {
		// A follow time of zero makes SmoothDamp snap to the target, so any smoothing must be set
		// after attaching.
		smoothFollowTime = 0;
		
		GameObject scene = GameObject.Find(_sceneName);
		if(scene == null) {
			Debug.LogError("Scene " + _sceneName + " not found");
			return;
		}
		Transform extTrans = scene.transform.FindChild("#extents");
		if(extTrans == null){return;}
		Renderer rend = extTrans.GetComponent<Renderer>();
		// The extents renderer is hidden; only its world bounds serve as the scene limits.
		rend.enabled = false;
		Bounds b = rend.bounds;
		
		sTop = b.center.y + b.extents.y;
		sBottom = b.center.y - b.extents.y;
		sLeft = b.center.x - b.extents.x;
		sRight = b.center.x + b.extents.x;
		sWidth = b.extents.x * 2f;
		sHeight = b.extents.y * 2f;
		
		myCam = Camera.main;
		
		currentScene = _sceneName;
		
		myCam.orthographicSize = defaultCameraSize;
		currentZoom = 1;
		wantedZoom = 1;
		initialized = true;
	}
	
	#endregion
	
	#region Monobehaviour Methods
	public void Update() {
		
		if(!initialized) {return;}
		if(stopped) {return;}

		//update camera var._target
		if(target != null) {
			myCam.transform.position = Vector3.SmoothDamp(myCam.transform.position, 
				                                              new Vector3(target.position.x, target.position.y, myCam.transform.position.z) + offset, ref followVelocity, smoothFollowTime) ;
		}
		else {return;}
 
		
		camBLW = myCam.ViewportToWorldPoint(new Vector3(0,0,myCam.nearClipPlane));
		camTRW = myCam.ViewportToWorldPoint(new Vector3(1,1,myCam.nearClipPlane));
		cameraWidthInWorldUnits = camTRW.x - camBLW.x;
		cameraHeightInWorldUnits = camTRW.y - camBLW.y;
		// Clamping by half the visible width and height keeps the view edges inside the scene. For
		// example, bounds from -20 to 20 with a view 16 units wide limit the camera x to the range
		// -12 to 12.
		float posCamX = Mathf.Clamp(myCam.transform.position.x, sLeft + (cameraWidthInWorldUnits/2), sRight - (cameraWidthInWorldUnits/2));
		float posCamY = Mathf.Clamp(myCam.transform.position.y, sBottom + (cameraHeightInWorldUnits/2), sTop - (cameraHeightInWorldUnits/2));
		myCam.transform.position = new Vector3(posCamX, posCamY, myCam.transform.position.z);
		
		
		
		
		// The zoom is applied after the clamp, so a zoom-out can leave the view past a scene edge
		// until the next frame's clamp.
		currentZoom = Mathf.SmoothDamp(currentZoom, wantedZoom, ref zoomVelocity, smoothZoomTime);
		float previousSize = myCam.orthographicSize;
		myCam.orthographicSize = defaultCameraSize * currentZoom;
 
		
		camBLW = myCam.ViewportToWorldPoint(new Vector3(0,0,myCam.nearClipPlane));
		camTRW = myCam.ViewportToWorldPoint(new Vector3(1,1,myCam.nearClipPlane));
		cameraWidthInWorldUnits = camTRW.x - camBLW.x;
		cameraHeightInWorldUnits = camTRW.y - camBLW.y;
		
		// A size that shows more than the whole scene in either direction is reverted to the
		// previous size; currentZoom keeps easing regardless.
		if(cameraWidthInWorldUnits > sWidth  || cameraHeightInWorldUnits > sHeight) {
			myCam.orthographicSize = previousSize;
		}
	}
	#endregion
	
	#region Public Methods
	
	public void SetZoom(float _zoom) {
		wantedZoom = _zoom;
	}
	
	public void SetTargetToFollow(Transform _target) {
		target = _target;
		offset = new Vector3(0f,0f,0f);
	}
	public void SetTargetToFollow(Transform _target, Vector3 _offset) {
		target = _target;
		offset = _offset;
	}
	
	/// <summary>
	/// Uses myCam, which AttachToScene assigns.
	/// </summary>
	public Vector3 ScreenToWorldPoint(Vector3 _screen) {
		return myCam.ScreenToWorldPoint(_screen);
	}
	
	
	#endregion
	
}
