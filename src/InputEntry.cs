/*
 * Describes one input binding made of keyboard keys, alternative controller keys and an axis name.
 * createAxis takes the axis name from the manager's axis list at the JoyAxis index; createButton
 * leaves type at the enum default.
 */
using UnityEngine;

public class InputEntry
{
	public string ID;
	public InputType type;
	public KeyCode key1;
	public KeyCode key2;
	public KeyCode alt1Key;
	public KeyCode alt2Key;
	public string axisMapping;
	public bool invertAxis;

	public static InputEntry createAxis(string ID, JoyAxis axis, KeyCode defaultPositiveKey, KeyCode defaultNegativeKey, bool invert) {
		InputEntry ret=new InputEntry();
		ret.type=InputType.Axis;
		ret.ID=ID;
		ret.axisMapping=InputProfileManager.Self.controllerAxisToCheck[(int)axis];
		ret.key1=defaultPositiveKey;
		ret.key2=defaultNegativeKey;
		ret.invertAxis=invert;
		return ret;
	}

	public static InputEntry createButton(string ID, KeyCode defaultKey1,KeyCode defaultKey2) {
		InputEntry ret=new InputEntry();
		ret.ID=ID;
		ret.key1=defaultKey1;
		ret.key2=defaultKey2;
		return ret;
	}
}
