/*
 * Drives several paths from one slider. masterHandle is clamped to the longest easingTime + delay
 * among the paths and then copied into every path's handle. This runs in the editor, and in play
 * mode only when drawAlways is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathController : MonoBehaviour
{
	public bool drawAlways;
	public PathScript[] paths;
	public float masterHandle;

	public PathController()
	{
	}

	// Update is called once per frame
	void Update() {

			if (Application.isPlaying && !drawAlways) return;
			// Clamping comes before the copy, so no path ever receives an out-of-range handle.
			clampHandle();
			if (paths != null)
				foreach (PathScript p in paths)
					if (p != null)
						p.handle = masterHandle;
        }

	void clampHandle () {
		float max = 0;
		if (paths != null)
			foreach (PathScript p in paths)
			if (p != null)
				max = Mathf.Max (max, p.easingTime + p.delay);

		// With paths of 2 plus a 1 delay and of 3 plus no delay, max is 3; with no non-null paths
		// max stays 0 and the handle is pinned to 0.
		masterHandle = Mathf.Clamp (masterHandle, 0, max);
	}

}
