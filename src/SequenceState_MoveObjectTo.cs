/*
 * A sequence step that eases a transform linearly from its position at entry to a target over
 * moveTime. It advances on the first update after the easing completes.
 */
using UnityEngine;

public class SequenceState_MoveObjectTo : SequenceState
 {

    Vector3 moveToPos;
    float moveTime = 0f;
    Transform targetObj;
    bool skip = false;


    public SequenceState_MoveObjectTo (Transform obj, Vector3 pos, float time)
    {

        moveTime = time;
        moveToPos = pos;
        targetObj = obj;
        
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
        // Clearing the flag lets the step run again after a reset.
        skip = false;
    }

    public override void onStateEnter()
    {
        Easing.easeToPosition(targetObj,targetObj.position, moveToPos, moveTime, EasingType.Linear).alignPathWithSpeed(true).setOnEasingComplete(delegate() 
        {
            skip = true;
        });
    }
}
