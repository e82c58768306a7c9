/*
 * Eases its own transform between two positions using the inherited easing settings.
 */
using UnityEngine;

public class Easing_Mover_FromTo : Easing_Helper
{
    public Vector3 from;
    public Vector3 to;

    public Easing_Mover_FromTo()
    {
    }

    /// <summary>
    /// Declared with new, so it hides the base method: only calls made through an
    /// Easing_Mover_FromTo reference reach this body.
    /// </summary>
    public new void EaseMe()
    {
        Easing.easeToPosition(transform, from, to, duration, easingFunction).setDelay(startDelay);
    }
}
