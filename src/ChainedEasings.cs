/*
 * Sets up a demo sequence at start: targetObject moves to (0,3,0) and then to (3,3,0), then turns
 * to 280 degrees about Y, all with BackInCubic.
 */
using UnityEngine;

public class ChainedEasings : MonoBehaviour
{
    public Transform targetObject;

	public ChainedEasings()
	{
	}

    void Start() {
        Easing firstEase = Easing.moveTo(targetObject, new Vector3(0, 3, 0), 2.0f, EasingType.BackInCubic);
        Easing secondEase = Easing.moveTo(targetObject, new Vector3(3, 3, 0), 2.0f, EasingType.BackInCubic).setDelay(3.0f);
        Easing thirdEase = Easing.rotateTo(targetObject, Quaternion.Euler(0, 280, 0), 1.0f, EasingType.BackInCubic).setDelay(4.0f);

        // The later two easings carry delays of 3 and 4 seconds and are queued on the first one,
        // second before third.
        firstEase.queueEasing(secondEase);
        firstEase.queueEasing(thirdEase);
    }

    // Update is called once per frame
    void Update () 
    {
    
    }
}
