/*
 * A path of transforms. When handle changes, its transform is placed on the Catmull-Rom spline
 * through the path's positions, at (handle - delay) / easingTime of the way (PathController
 * scrubs the handle).
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PathScript : MonoBehaviour {

	public List<Transform> path;
	public float easingTime = 1;
	public float delay;
	public float handle;
	float placedHandle;

	void Update() {
		if (handle == placedHandle || path.Count < 2) return;
		placedHandle = handle;
		// the end points are doubled so that the curve runs through the first and the last
		Vector3[] pts = new Vector3[path.Count + 2];
		for (int i = 0; i < path.Count; i++) pts[i + 1] = path[i].position;
		pts[0] = pts[1];
		pts[pts.Length - 1] = pts[pts.Length - 2];
		transform.position = new CRSpline(pts).Interp(Mathf.Clamp01((handle - delay) / easingTime));
	}
}
