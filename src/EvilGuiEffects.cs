/*
 * Declares an empty class whose only member is an empty public constructor.
 */
using UnityEngine;

public class EvilGuiEffects
{
	public EvilGuiEffects ()
	{

	}
}
