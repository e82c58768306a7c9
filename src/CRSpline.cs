// Super basic Catmull-Rom spline
using UnityEngine;
using System;

[Serializable]
public class CRSpline
{
    public Vector3[] pts;

    /// <summary>
    /// The points are copied, so later changes to the caller's array leave the spline unchanged; at
    /// least four points are needed to form one section.
    /// </summary>
    public CRSpline(params Vector3[] pts)
    {
        this.pts = new Vector3[pts.Length];
        Array.Copy(pts, this.pts, pts.Length);
    }

    /// <summary>
    /// Maps global t in 0..1 to a section and a local u. With 5 points there are 2 sections: t=0.75
    /// gives currPt=1 and u=0.5, and t=1 is clamped into the last section with u=1. The curve runs
    /// from pts[1] to pts[Length-2], while the first and last points only shape its ends.
    /// </summary>
    public Vector3 Interp(float t)
    {
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    /// <summary>
    /// Uses the same section lookup as Interp and returns the derivative of that cubic with respect
    /// to the local u.
    /// </summary>
    public Vector3 Velocity(float t)
    {
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        return 1.5f * (-a + 3f * b - 3f * c + d) * (u * u) + (2f * a - 5f * b + 4f * c - d) * u + .5f * c - .5f * a;
    }

    public void GizmoDraw(float t)
    {
        Gizmos.color = Color.white;

        // Sampling starts at Interp(0), which is pts[1], and the curve is drawn as 20 segments
        // with no control polygon.
        Vector3 prev = Interp(0);

        for (int i = 1; i <= 20; ++i)
        {
            Vector3 next = Interp(i / 20.0f);
            Gizmos.DrawLine(next, prev);
            prev = next;
        }

        Gizmos.color = Color.blue;
        Vector3 curr = Interp(t);
        Gizmos.DrawLine(curr, curr + Velocity(t));
    }
}
