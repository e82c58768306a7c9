/*
 * Base component that holds shared easing settings: the easing type, a custom curve name, the
 * start delay and the duration; its own EaseMe does nothing.
 */
using UnityEngine;

public class Easing_Helper : MonoBehaviour
{
    public EasingType easingFunction;
    public string customAnimationCurve;
    public float startDelay;
    public float duration;

    public Easing_Helper()
    {
    }

    private void Start()
    {
    }


    private void Update()
    {
    }

    public void EaseMe()
    {
    }
}
