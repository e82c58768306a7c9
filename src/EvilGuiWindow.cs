/*
 * Titled window made of a frame panel and a centered title label, optionally above a full-screen
 * backdrop panel. create registers the window with its parent and uses the frame as both its
 * attach transform and its master component. It then applies the "Window" skin. onSkinChange
 * restyles the frame and moves the title to the current state's text padding.
 */
using UnityEngine;


public class EvilGuiWindow : EvilGuiComponent {
	
	public EvilGuiPanel panelScript;
	public EvilGuiPanel panelModalScript;
	public EvilGuiLabel titleScript;
	
	public static EvilGuiWindow create (string name, string title, float x, float y, float w, float h, bool modal) {
		return create (name, title, x, y, w, h, modal, null, Align.Top, Align.Left);
	}
	
	public static EvilGuiWindow create (string name, string title, float x, float y, float w, float h, bool modal, EvilGuiComponent parentComponent)
	{
		return create (name, title, x, y, w, h, modal, parentComponent, Align.Top, Align.Left);
	}
	
	public static EvilGuiWindow create(string name, string title, float x, float y, float w, float h, bool modal, EvilGuiComponent parentComponent, Align verticalAlign, Align horizontalAlign) {
		
		GameObject newGameObject = new GameObject();
		EvilGui evilgui = EvilGui.instance();
		EvilGuiWindow newWindow = newGameObject.AddComponent<EvilGuiWindow>();
		
		// ---------------------------------
		// Init script
		
		// setname
		newWindow.setName(name);
		EvilGuiSkin refSkin = evilgui.getSkin("Generic");
		
		// modal
		if (modal) {
			// The backdrop covers the whole screen with no parent, at zorder 400 under the
			// window's 500, and gathers clicks so it catches those that miss the window.
			newWindow.panelModalScript = EvilGuiPanel.create(name+"_windowmodalframe", 0, 0, Screen.width, Screen.height, null, Align.Top, Align.Left);
			newWindow.panelModalScript.zorder = 400;
			newWindow.panelModalScript.gatherClicks = true;
			newWindow.panelModalScript.setSkin("Window-Modal-BG");
			newWindow.panelModalScript.refresh();
		}
		
		
		// panel
		newWindow.zorder = 500;
		newWindow.panelScript = EvilGuiPanel.create(name+"_windowframe", 0, 0, w, h, newWindow, Align.Top, Align.Left);
		
		// The frame panel, not the window's own object, serves as the attach transform and,
		// further down, as the master component.
		newWindow.attachTransform = newWindow.panelScript.transform;
		// Register the component
		newWindow.register(parentComponent);
		
				
		// label
		newWindow.titleScript = EvilGuiLabel.create(name+"_title", title, refSkin.normal.textHorizontalPadding, refSkin.normal.textVerticalPadding, newWindow.panelScript, Align.Top, Align.Middle);
		
	
		// Update parameters
		newWindow.w = w;
		newWindow.h = h;
		newWindow.x = x;
		newWindow.y = y;
		newWindow.verticalAlign = verticalAlign;
		newWindow.horizontalAlign = horizontalAlign;
	
		// default skin
		newWindow.setSkin("Window");
		
		newWindow.panelScript.gatherClicks = false;
		
		newWindow.masterComponent = newWindow.panelScript;
		
		newWindow.evilgui = evilgui;
		
		
		return newWindow;
		
	}
	
	public void setTitle(string _title) {
		titleScript.setText(_title);
	}
	
	public override void onSkinChange(string skinName) {
		panelScript.setSkin(skinName);
		
		// The title is repositioned from the current state's padding before the skin is applied to
		// it.
		titleScript.x = actualState.textHorizontalPadding;
		titleScript.y = actualState.textVerticalPadding;
		titleScript.setSkin(skinName);
		
	}
	
}
