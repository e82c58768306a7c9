/*
 * Serializable holder for a part name and its texture, both private.
 */
using System;
using UnityEngine;

[Serializable]
public class FacePart
{
	// Variabili
	private String partName;
	private Texture2D partImage;
}
