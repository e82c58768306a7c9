/*
 * Marks a path node in the Scene view with the KeyPoint.png gizmo icon, drawn unscaled at the
 * node's position.
 */
using UnityEngine;

public class PathNodeHelper : MonoBehaviour
{
    public PathNodeHelper()
    {
    }

    private void Start()
    {
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "KeyPoint.png", false);
    }
}
