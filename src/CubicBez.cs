/*
 * Evaluates and draws a cubic Bézier curve from st to en shaped by two control points. Interp
 * gives the point at parameter t and Velocity its derivative, and GizmoDraw uses both to sketch
 * the curve and the tangent at t.
 */
using UnityEngine;
using System;

[Serializable]
public class CubicBez
{
    public Vector3 st, en, ctrl1, ctrl2;

    public CubicBez(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2)
    {
        this.st = st;
        this.en = en;
        this.ctrl1 = ctrl1;
        this.ctrl2 = ctrl2;
    }

    public Vector3 Interp(float t)
    {
        float rt = 1f - t;

        // Bernstein weights (1-t)³, 3(1-t)²t, 3(1-t)t² and t³ always sum to 1, so t=0.5 gives
        // 0.125·st + 0.375·ctrl1 + 0.375·ctrl2 + 0.125·en.
        return rt * rt * rt * st + 3f * rt * rt * t * ctrl1 + 3f * rt * t * t * ctrl2 + t * t * t * en;
    }

    /// <summary>
    /// Derivative of Interp with respect to t: at t=0 it reduces to 3(ctrl1-st) and at t=1 to
    /// 3(en-ctrl2).
    /// </summary>
    public Vector3 Velocity(float t)
    {
        return (-3f * st + 9f * ctrl1 - 9f * ctrl2 + 3f * en) * t * t
            + (6f * st - 12f * ctrl1 + 6f * ctrl2) * t
            - 3f * st + 3f * ctrl1;
    }

    public void GizmoDraw(float t)
    {
        // Only the two handles are drawn in red, st to ctrl1 and ctrl2 to en, not the ctrl1 to
        // ctrl2 leg.
        Gizmos.color = Color.red;
        Gizmos.DrawLine(st, ctrl1);
        Gizmos.DrawLine(ctrl2, en);
        Gizmos.color = Color.white;

        Vector3 prev = st;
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
