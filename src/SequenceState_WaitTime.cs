/*
 * A sequence step that acts as a timed pause. It starts a linear easing lasting waitTime and
 * advances the sequence on the first update after that easing completes.
 */
using UnityEngine;

public class SequenceState_WaitTime : SequenceState
 {

    float waitTime = 0f;
    bool skip = false;


    public SequenceState_WaitTime(float time)
    {
        waitTime = time;
    }

    public override void update()
    {
        if (skip)
        {
            next();
        }
    }

    public override void resetState()
    {
        skip = false;
    }

    public override void onStateEnter()
    {
        Easing.easeFloat(0f, 1f, waitTime, EasingType.Linear).setOnEasingComplete(delegate() 
        {
            skip = true;
        });

    }

    public override void onStateExit()
    {

    }

    public override void onStateAdded()
    {

    }
}
