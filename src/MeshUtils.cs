/*
 * Shows or hides every Renderer under a transform, optionally starting from a child found by path.
 */
using UnityEngine;

public class 	MeshUtils : MonoBehaviour
{
	
	
	public static void 	meshTreeEnabler( Transform tr, string path, bool enable)
	{
		if (path!=string.Empty) tr = tr.FindChild(path);
		if (tr.renderer!=null) tr.renderer.enabled = enable;
		// GetComponentsInChildren includes tr's own Renderer but skips inactive children.
		foreach ( Renderer r in tr.gameObject.GetComponentsInChildren<Renderer>() )
		{
			r.enabled = enable;
		}
		
	}
	
	public static void 	hideMeshTree( Transform tr, string path )
	{
		meshTreeEnabler(tr,path, false);
	}

	public static void 	hideMeshTree( Transform tr )
	{
		meshTreeEnabler(tr,string.Empty, false);
	}
	
	public static void 	showMeshTree( Transform tr, string path )
	{
		meshTreeEnabler(tr,path, true);
		
	}

	public static void 	showMeshTree( Transform tr )
	{
		meshTreeEnabler(tr,string.Empty, true);
		
	}	
}
