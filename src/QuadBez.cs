// QuadBez is just there to give an example of using velocity
using UnityEngine;
using System;

[Serializable]
public class QuadBez
{
    public Vector3 st, en, ctrl;

    public QuadBez(Vector3 st, Vector3 en, Vector3 ctrl)
    {
        this.st = st;
        this.en = en;
        this.ctrl = ctrl;
    }

    /// <summary>
    /// Quadratic Bézier blend whose weights (1-t)², 2(1-t)t and t² sum to 1, so t=0.5 gives 0.25·st
    /// + 0.5·ctrl + 0.25·en.
    /// </summary>
    public Vector3 Interp(float t)
    {
        float rt = 1f - t;

        return rt * rt * st + 2f * rt * t * ctrl + t * t * en;
    }

    /// <summary>
    /// Derivative of Interp with respect to t: at t=0 it is 2(ctrl-st) and at t=1 it is 2(en-ctrl).
    /// </summary>
    public Vector3 Velocity(float t)
    {
        return (2f * st - 4f * ctrl + 2f * en) * t + 2f * ctrl - 2f * st;
    }

    /// <summary>
    /// Draws the control legs in red, the curve as 20 straight segments in white and the velocity
    /// at t in blue; Gizmos calls only show when made from a gizmo callback.
    /// </summary>
    public void GizmoDraw(float t)
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(st, ctrl);
        Gizmos.DrawLine(ctrl, en);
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
