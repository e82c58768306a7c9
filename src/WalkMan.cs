/*
 * Maps world positions onto two textures shown on scene objects: a walkmap that marks where
 * walking is allowed and a depthmap read through its alpha. LoadWalkmap and LoadDepthmap must run
 * first. They take each object's renderer bounds as the map's world rectangle, compute
 * pixels-per-unit ratios, optionally hide the renderer, and LoadWalkmap also copies one colour
 * channel into a byte grid. The conversion and lookup methods then rely on those fields, and the
 * world-position lookups return -1 when their texture is missing.
 */
using UnityEngine;

public class WalkMan {
	public Texture2D walkmap;
	public bool turnOffRenderer = true;
	public string channelForWalkmap = "R";
	
	public Texture2D depthmap;
	
	public float wmTop;
	public float wmBottom;
	public float wmLeft;
	public float wmRight;
	
	public float wmWidth;
	public float wmHeight;
	
	public float wmXr;
	public float wmYr;
	
	//DepthMap
	public float dmTop;
	public float dmBottom;
	public float dmLeft;
	public float dmRight;
	
	public float dmWidth;
	public float dmHeight;
	
	public float dmXr;
	public float dmYr;
	
	public bool debug;
	
	/// <summary>
	/// Indexed [x, y] with y flipped, so y = 0 is the texture's top row.
	/// </summary>
	public byte[,] myWalkmapArray;	
	int h;
	int w;
	
	public void LoadWalkmap (GameObject _walkmapObj) {
		Renderer renderer = _walkmapObj.GetComponent<Renderer>();
		Bounds b = renderer.bounds;
		wmTop = b.center.y + b.extents.y;
		wmBottom = b.center.y - b.extents.y;
		wmLeft = b.center.x - b.extents.x;
		wmRight = b.center.x + b.extents.x;
		wmWidth = b.extents.x * 2;
		wmHeight = b.extents.y * 2;
		
		walkmap = (renderer.material.mainTexture) as Texture2D;
		
		// This is pixels per world unit: a 256-pixel texture over 8 units gives 32.
		wmXr = walkmap.width / wmWidth;
		wmYr = walkmap.height / wmHeight;
		
		if (turnOffRenderer == true)
			renderer.enabled = false;
		
		Color[] walkmap_cols = walkmap.GetPixels();
		w = walkmap.width;
		h = walkmap.height;
		
		myWalkmapArray = new byte[w,h];		
		
		// Any channel name other than "R", "G", "B" or "A" falls back to red.
		int channelNum = -1;
		switch(channelForWalkmap)
		{
			case "R":
				channelNum = 0;
				break;
			case "G":
				channelNum = 1;
				break;
			case "B":
				channelNum = 2;
				break;
			case "A":
				channelNum = 3;
				break;
			default:
				channelNum = 0;
				break;
		}		
		
		for(int i=0;i<h;i++)
		{
			for(int j=0;j<w;j++)
			{
				float walkTile = channelNum == 0 ? walkmap_cols[j+i*w].r : channelNum == 1 ? walkmap_cols[j+i*w].g : channelNum == 2 ? walkmap_cols[j+i*w].b : channelNum == 3 ? walkmap_cols[j+i*w].a : 0;					
				// GetPixels rows run bottom-up, so row i is stored at h - i - 1. A channel value
				// of 0.5 becomes (byte)127.5 = 127.
				myWalkmapArray[j,h-i-1] = (byte) ((walkTile)*255f);
			}	
		}
	}
	
	public void LoadDepthmap (GameObject _depthmapObj) {
		Renderer renderer = _depthmapObj.GetComponent<Renderer>();
		Bounds b = renderer.bounds;
		dmTop = b.center.y + b.extents.y;
		dmBottom = b.center.y - b.extents.y;
		dmLeft = b.center.x - b.extents.x;
		dmRight = b.center.x + b.extents.x;
		dmWidth = b.extents.x * 2;
		dmHeight = b.extents.y * 2;
		
		depthmap = (renderer.material.mainTexture) as Texture2D;
		
		dmXr = depthmap.width / dmWidth;
		dmYr = depthmap.height / dmHeight;
		
		if (turnOffRenderer == true)
			renderer.enabled = false;
	}
	
	public int wo2wmX (float _x) {
		_x = Mathf.Clamp(_x, wmLeft, wmRight);
		// Clamps the position into the map first. With wmLeft = -4 and wmXr = 32, x = -3 gives
		// pixel 32.
		return Mathf.RoundToInt((_x-wmLeft) * wmXr);
	}
	
	public int wo2wmY (float _y) {
		_y = Mathf.Clamp(_y, wmBottom, wmTop);
		return Mathf.RoundToInt((_y-wmBottom) * wmYr);
	}	
	
	public float wmX2wo (int _x) {
		return wmLeft + _x / wmXr;
	}
	
	public float wmY2wo (int _y) {
		// Treats _y as a row of the flipped grid counting down from the top. With height 256,
		// wmBottom = -4 and wmYr = 32, row 0 gives -4 + 255/32 ≈ 3.97.
		return wmBottom + (walkmap.height-_y-1) / wmYr;
	}
	
	public float GetDepthFromWorldPos(Vector2 _worldPos) {
		if(depthmap == null)
		{
			if(debug)
				Debug.Log("DEPTHMAP is null");
			return -1;
		}
		
		float x = Mathf.Clamp(_worldPos.x, dmLeft, dmRight);
		float y = Mathf.Clamp(_worldPos.y, dmBottom, dmTop);
		
		int _x = Mathf.RoundToInt((x-dmLeft) * dmXr);
		int _y = Mathf.RoundToInt((y-dmBottom) * dmYr);
		
		// Depth is the alpha of the pixel under the clamped position.
		return depthmap.GetPixel(_x, _y).a;
	}
	
	/// <summary>
	/// Positions outside the grid count as blocked. Otherwise a zero byte blocks, and any other
	/// value allows walking.
	/// </summary>
	public bool GetWalkPermissionAtWMPos(int _x, int _y) {
		if(_x < 0 || _x >= walkmap.width || _y < 0 || _y >= walkmap.height)
		{
			return false;
		} 
		
		if(myWalkmapArray[_x,_y] == 0)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Samples the texture directly rather than the byte grid, returning the chosen channel as 0–1.
	/// It uses the same red fallback as LoadWalkmap.
	/// </summary>
	public float GetWalkPermssionAtWorldPos(Vector2 _worldPos) {
		if(walkmap == null)
		{
			if(debug)
				Debug.Log("WALKMAP is null");
			return -1;
		}
		
		Color c = walkmap.GetPixel(wo2wmX(_worldPos.x),wo2wmY(_worldPos.y));
		return channelForWalkmap == "G" ? c.g : channelForWalkmap == "B" ? c.b : channelForWalkmap == "A" ? c.a : c.r;
	}
		
}
