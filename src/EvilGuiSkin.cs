/*
 * Holds appearance data for GUI skins: EvilGuiSkinState groups background, text and image
 * settings, and EvilGuiSkin carries one such state for each of normal, hover, clicked and
 * selected, plus a click-rectangle offset and optional sound objects. Skins live as components on
 * scene objects, and the code that gathers them sets skinName from the object name.
 */
using UnityEngine;

[System.Serializable]
public class EvilGuiSkinState
{
    // background properties
    public Texture2D backGroundTexture;
	public Material backGroundMaterial;
    public int backGroundBorderSize = 0;
    public Color backGroundColor;

    // text properties
    public string textFont;
    public int textFontSize;
    public int textLineSpacing = 0;
    public int textKerning = 0;
    public int textVerticalPadding = 0;
    public int textHorizontalPadding = 0;
	public Material textMaterial;
    public Color textColor;
    public EvilGuiComponent.Align textVerticalAlign;
    public EvilGuiComponent.Align textHorizontalAlign;

    // image properties
    public int imageVerticalPadding;
    public int imageHorizontalPadding;
    public EvilGuiComponent.Align imageVerticalAlign;
    public EvilGuiComponent.Align imageHorizontalAlign;
		public Material imageMaterial;
}

public class EvilGuiSkin : MonoBehaviour
{
    public string skinName;

    // offset to apply to the clickable rectangle
    //  x positive is rightwards
    //  y positive is downwards

    public int rectXoffset;
    public int rectYOffset;

    public GameObject clickedDownSound;
    public GameObject clickedUpSound;
    public GameObject hoverSound;


    /*
     * skin components public parameters
     * */
    public EvilGuiSkinState normal;
    public EvilGuiSkinState hover;
    public EvilGuiSkinState clicked;
    public EvilGuiSkinState selected;




    public EvilGuiSkin()
    {
    }

    /// <summary>
    /// Sets only the name; every other field keeps its default.
    /// </summary>
    public EvilGuiSkin(string _skinName) {
        skinName = _skinName;
    }
}
