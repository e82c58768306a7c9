/*
 * Base class for states driven by a StateManager. Subclasses override the virtual hooks, and the
 * manager calls the underscore-prefixed wrappers, which set running and then invoke the matching
 * hook.
 */
using UnityEngine;

public class State
{
    public StateManager myManager;
    public bool running;

    public State ()
    {

    }

    public void initState()
    {
        resetState();
    }

    public virtual void update()
    {

    }

    public virtual void resetState()
    { 

    }

    public void _onStateEnter()
    {
        running = true;
        onStateEnter();
    }

    public void _onStateExit()
    {
        running = false;
        onStateExit();
    }

    public virtual void onStateEnter()
    {

    }

    public virtual void onStateExit()
    {

    }

    public virtual void onStateAdded()
    {

    }

    /// <summary>
    /// Wraps UnityEngine.Object helpers, since State is not a MonoBehaviour and does not inherit
    /// them.
    /// </summary>
    protected static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Object.Instantiate(original, position, rotation); }
    protected static void Destroy(Object obj) { Object.Destroy(obj); }

}
