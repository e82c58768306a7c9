/*
 * Accumulates frame deltas to fire callbacks at a fixed millisecond interval. The elapsed time and
 * pass count are per instance, so one instance tracks one timer.
 */
using UnityEngine;

public class TimedExecution
{
    public delegate void TimedDelegate();

    private float elapsed;

    protected int pass;

    public TimedExecution()
    {
        
    }

    // executes the delegate function after n milliseconds have passed
    public bool ExecuteEvery(int msec, float deltaTime, TimedDelegate toCall)
    {
        elapsed += deltaTime;
        if (elapsed*1000 >= msec)
        {
            // Subtracts the interval instead of zeroing, which keeps the leftover time: a 250ms
            // interval at 0.3s elapsed leaves 0.05s. Only one call fires per invocation, even if
            // several intervals have passed.
            elapsed = elapsed - msec/1000f;
            toCall();

            return true;
        }

        return false;
    }
    
    // alternates from one function to the other one
    public bool ToggleEvery(int msec, float deltaTime,TimedDelegate toCallFirst, TimedDelegate toCallSecond)
    {
        elapsed += deltaTime;
        if (elapsed * 1000 >= msec)
        {
            elapsed = elapsed - msec / 1000f;

            // Even passes run the first delegate and odd passes the second, starting with the
            // first.
            if (pass % 2 == 0)
                toCallFirst();
            else
                toCallSecond();

            pass++;

            return true;
        }

        return false;
    }
}
