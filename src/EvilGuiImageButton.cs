/*
 * Builds an image button out of two child components: a panel frame filling the button's own w by
 * h, and an image nested inside that frame, offset and aligned by the normal state of the
 * "ImageButton" skin. The button registers first so it can be the frame's parent. It then sets its
 * own x, y, w, h and alignment directly instead of calling InitGui. It passes skin changes down to
 * both children.
 */
using UnityEngine;

public class EvilGuiImageButton : EvilGuiComponent {
	
	public EvilGuiPanel panelScript;
	public EvilGuiImage imageScript;
	
	public EvilGuiImageButton(){
		
	}
			
	public static EvilGuiImageButton create(string name, Texture2D image,float x, float y,float w, float h,float imgw,float imgh)
	{
		return EvilGuiImageButton.create(name,image,x,y,w,h,imgw,imgh,null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
	}

	public static EvilGuiImageButton create(string name, Texture2D image,float x, float y,float w, float h,float imgw,float imgh,EvilGuiComponent parentComponent)
	{
		return EvilGuiImageButton.create(name,image,x,y,w,h,imgw,imgh,parentComponent, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
	}
		
	public static EvilGuiImageButton create(string name, Texture2D image,float x, float y,float w, float h,float imgw,float imgh,EvilGuiComponent parentComponent, EvilGuiComponent.Align verticalAlign, EvilGuiComponent.Align horizontalAlign)
	{
  		GameObject gameObj = new GameObject();
	
		EvilGui gui = EvilGui.instance();

		EvilGuiImageButton imgButton = (EvilGuiImageButton) gameObj.AddComponent("EvilGuiImageButton");
		imgButton.setName(name);
		imgButton.attachTransform = imgButton.transform;
		imgButton.register(parentComponent);
		
		
		EvilGuiSkin skin_img_button = gui.getSkin("ImageButton");
			
		imgButton.panelScript = EvilGuiPanel.create(name+"_frame",0,0,w,h,imgButton,EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
		// The skin's imageHorizontalPadding becomes the image's x offset and imageVerticalPadding
		// its y offset, while imgw and imgh size the image apart from the button.
		imgButton.imageScript = EvilGuiImage.create(name+"_label",image,skin_img_button.normal.imageHorizontalPadding,skin_img_button.normal.imageVerticalPadding,imgw,imgh,imgButton.panelScript, skin_img_button.normal.imageVerticalAlign,skin_img_button.normal.imageHorizontalAlign);
		
		imgButton.w = w;
		imgButton.h = h;
		imgButton.x = x;
		imgButton.y = y;
		imgButton.verticalAlign = verticalAlign;
		imgButton.horizontalAlign = horizontalAlign;

		imgButton.setSkin("Generic");
		
		//forbid frame from recieving clicks
		imgButton.panelScript.gatherClicks = false;
		
		imgButton.masterComponent = imgButton.panelScript;
		
		imgButton.evilgui = gui;
		
		return imgButton;
	}
	
	public override void onSkinChange(string skinName) {

		// Both children get the same skin name, the image first and then the frame.
		imageScript.setSkin(skinName);		
		panelScript.setSkin(skinName);
	}
}
