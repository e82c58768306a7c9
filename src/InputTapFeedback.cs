/*
 * Plays tap feedback: it moves the OK or wrong particle system to the tap, restarts it and plays a
 * sound through EvilAudioManager. The screen-position overloads convert through guicam at depth
 * 50, and lastPos lets the parameterless TapWrong replay the effect at the last tap.
 */
using UnityEngine;

public class InputTapFeedback : MonoBehaviour {

	protected static InputTapFeedback _self;

    public ParticleSystem PS_Ok;
    public ParticleSystem PS_Wrong;
	public Camera guicam;
	
	private Vector3 lastPos;
	
	/// <summary>
	/// Finds the first InputTapFeedback in the scene on first access and caches it; while none
	/// exists it returns null and searches again next time.
	/// </summary>
	public static InputTapFeedback Self
	{
		get
		{
			if(_self == null)
			{
				_self = FindObjectOfType(typeof(InputTapFeedback)) as InputTapFeedback;
			}
			return _self;
		}
	}
	
	public void TapOK(Vector3 _worldPos)
	{
		PS_Ok.transform.position = _worldPos;
		
        // Stop and Clear before Play restart the burst, so a quick repeat tap leaves no earlier
        // particles on screen.
        PS_Ok.Stop();
        PS_Ok.Clear();
		PS_Ok.Play();
		EvilAudioManager.Self.PlaySFX("Tappino", "sfx", 1, 0, 0);
        lastPos = PS_Ok.transform.position;
	}
    public void TapOK(Vector2 _screenPos)
    {
        PS_Ok.transform.position = guicam.ScreenToWorldPoint(new Vector3(_screenPos.x, _screenPos.y, 50));
        PS_Ok.Stop();
        PS_Ok.Clear();
        PS_Ok.Play();
		EvilAudioManager.Self.PlaySFX("Tappino", "sfx", 1, 0, 0);
        lastPos = PS_Ok.transform.position;
    }

    public void TapWrong(Vector3 _worldPos)
    {
        PS_Wrong.transform.position = _worldPos;

        // Clears any OK effect still running so only the wrong-tap particles show.
        PS_Ok.Stop();
        PS_Ok.Clear();
        PS_Wrong.Play();
        lastPos = PS_Wrong.transform.position;
		EvilAudioManager.Self.PlaySFX("Tappino2", "sfx", 1, 0, 0);

    }
    public void TapWrong(Vector2 _screenPos)
    {
        PS_Wrong.transform.position = guicam.ScreenToWorldPoint(new Vector3(_screenPos.x, _screenPos.y, 50));
        PS_Ok.Stop();
        PS_Ok.Clear();
        PS_Wrong.Play();
        lastPos = PS_Wrong.transform.position;
		EvilAudioManager.Self.PlaySFX("Tappino2", "sfx", 1, 0, 0);

    }
    public void TapWrong()
    {
        PS_Wrong.transform.position = lastPos;
        PS_Ok.Stop();
        PS_Ok.Clear();
        PS_Wrong.Play();
		EvilAudioManager.Self.PlaySFX("Tappino2", "sfx", 1, 0, 0);

	}
}
