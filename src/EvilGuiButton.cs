/*
 * Builds a button out of two children: a frame panel that fills the button and a label placed
 * inside that panel. The button itself holds position, size and alignment and passes skin changes
 * down to both children. It names the panel as its masterComponent, so the panel stands for the
 * button.
 */
using UnityEngine;

public class EvilGuiButton : EvilGuiComponent {
	public EvilGuiPanel	panelScript	= null;				///< the button frame panel(where hovered/pushed textures are applied)
	public EvilGuiLabel		labelScript	= null;			///< the button label component
	
	public static EvilGuiButton create(string name, string btntext, float x, float y, float w, float h) {
		return create(name, btntext, x, y, w, h, null, Align.Top, Align.Left);
	}
	
	public static EvilGuiButton create(string name, string btntext, float x, float y, float w, float h, EvilGuiComponent parentComponent) {
		return create(name, btntext, x, y, w, h, parentComponent, Align.Top, Align.Left);
	}
	
	public static	EvilGuiButton	create(string name, string btntext, float x, float y, float w, float h, EvilGuiComponent parentComponent, Align verticalAlign, Align horizontalAlign) {
		GameObject newComponent = new GameObject();
		EvilGui evilGuiSystem = EvilGui.instance();
		EvilGuiButton newScript = newComponent.AddComponent("EvilGuiButton") as EvilGuiButton;

		newScript.setName(name);
		newScript.attachTransform = newScript.transform;
		newScript.register(parentComponent);
		EvilGuiSkin currentSkin = evilGuiSystem.getSkin("EvilGuiButton");
		// The panel is made with (0, 0, 1, 1) and switched to RelativeSize coordinates just below,
		// so it spans the whole button whatever its w and h.
		newScript.panelScript = EvilGuiPanel.create(
			name+ "_frame", 
			0, 
			0, 
			1, 
			1, 
			newScript,
			Align.Top,
			Align.Left
		);
			
		newScript.panelScript.setCoordsType(CoordsType.RelativeSize);
		// The label's offsets and alignment come from the skin's normal state, so the text keeps
		// the skin's padding inside the frame.
		newScript.labelScript = EvilGuiLabel.create(
				name + "_label", 
				btntext, 
				currentSkin.normal.textHorizontalPadding,
				currentSkin.normal.textVerticalPadding,
				newScript.panelScript,
				currentSkin.normal.textVerticalAlign,
				currentSkin.normal.textHorizontalAlign
		);
			
		newScript.w = w;
		newScript.h = h;
		newScript.x = x;
		newScript.y = y;
		newScript.verticalAlign = verticalAlign;
		newScript.horizontalAlign = horizontalAlign;
		newScript.setSkin("EvilGuiButton");
		
		// Updating the button and then its label lays both out at once, instead of waiting for the
		// next frame.
		newScript.Update();
		newScript.labelScript.Update();
		newScript.panelScript.gatherClicks = false;
		newScript.masterComponent = newScript.panelScript;	///< the masterComponent of a button is the panel
		newScript.evilgui = evilGuiSystem;
		
		return newScript;
	}
	
	/// <summary>
	/// Moves the label to the padding of the current state before reskinning the children, so a
	/// state with different padding shifts the text.
	/// </summary>
	public override void onSkinChange(string skinName) {
		labelScript.x = actualState.textHorizontalPadding;
		labelScript.y = actualState.textVerticalPadding;
		labelScript.setSkin(skinName);
		panelScript.setSkin(skinName);
	}
	
	public override void onComponentChange() {
		// panelScript stays null until create assigns it, so a change raised before then skips the
		// refresh.
		if(panelScript) {
			panelScript.refresh();
			labelScript.refresh();
		}
	}
}
