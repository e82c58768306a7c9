/*
 * A sequence step that shows a top-aligned text label, fades it in, holds it, and fades it out. It
 * advances once waitTime has elapsed.
 */
using UnityEngine;

public class SequenceState_TextTime : SequenceState
{
    float waitTime = 0f;
    string textToWrite;
    bool skip = false;
    float fadeTime = 0.5f;
    EvilGuiLabel label;

    public SequenceState_TextTime(string text, float time)
    {
        waitTime = time;
        textToWrite = text;
    }

    public override void update()
    {
        if(skip)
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
        
        // The label name embeds the text, so each distinct text gets its own GUI name.
        label = EvilGuiLabel.create("SequenceText." + textToWrite, textToWrite, 0f, 64f, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);

        label.setColor(new Color(1f, 1f, 1f, 0f));

        // fade text
        Easing.easeFloat(0f, 1f, fadeTime, EasingType.Linear).setOnEasingProgressFloat(delegate(Easing es, float val) 
        {
            label.setColor(new Color(1f, 1f, 1f, val));
        });

        // The fade-out waits waitTime - 2*fadeTime. For example, a 3s wait gives a 2s delay, so
        // the 0.5s fade ends at 2.5s, before the 3s timer sets skip.
        Easing.easeFloat(1f, 0f, fadeTime, EasingType.Linear).setOnEasingProgressFloat(delegate(Easing es, float val) 
        {
            label.setColor(new Color(1f, 1f, 1f, val));
        }).setDelay(waitTime - fadeTime * 2f);


        // if time is up, skip
        Easing.easeFloat(0f, 1f, waitTime, EasingType.Linear).setOnEasingComplete(delegate() 
        {
            skip = true;
        });
    }

    public override void onStateExit()
    {
        // Passes only the shared prefix, not the full name built in onStateEnter.
        EvilGui.Self.destroyGui("SequenceText");
    }

    public override void onStateAdded()
    {

    }
}
