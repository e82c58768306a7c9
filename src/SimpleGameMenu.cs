/*
 * Builds a menu of label buttons from a list of GameMenuButton entries. draw creates each label
 * off to alternating sides and slides it into a column with staggered delays, and clear slides
 * them back out in reverse order. clear uses the labels draw stored on each button, so draw must
 * come first. destroy removes the whole group by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * Questa semplice classe permette di creare un menù semplice che mostra dei pulsanti
 * predefiniti: nelle opzioni sono definite tutte quelle caratteristiche a livello "skin"
 * che possono caratterizzare un menù. E' possibile impostare delle callback per ogni pulsante
 * e personalizzarne il testo.
 **/
public class SimpleGameMenu {
	
	public string evilGuiGroup;
	private List<GameMenuButton> menuButtons;
	private float offsetY;
	
	public SimpleGameMenu(string menuName, List<GameMenuButton> buttons, float _offsetY) {
		evilGuiGroup = menuName;
		menuButtons = buttons;
		offsetY = _offsetY;
	}
	
	/// <summary>
	/// Button i's target Y is 0.22 + 0.15*i + offsetY, so i=2 with offset 0 gives 0.52. Even
	/// indices start at minus menuAppearXDistance and odd ones at plus that distance, and each
	/// waits i*menuInterMenuDelay. It returns the slide of the last button, or null for an empty
	/// list.
	/// </summary>
	public Easing draw() {
		int currIndex = 0;
		Easing retVal = null;
		foreach(GameMenuButton btn in menuButtons) {
			float curY = 0.22f + (0.15f*currIndex) + offsetY;
			btn.buttonObject = EvilGuiLabel.create(evilGuiGroup+".Button_"+currIndex, btn.buttonName, 
			                                       GameOptions.Self.menuAppearXDistance * ((currIndex % 2 == 0) ? -1 : 1),
			                                       curY, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
			btn.buttonObject.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			btn.buttonObject.setSkin("GAME_MenuButton");
			btn.buttonObject.setFontSize(0.12f);
			btn.buttonObject.registerDelegate("onMouseUp", btn.onClick);
			btn.buttonObject.recalcSizeAndPos();
			btn.buttonObject.Update();
			btn.buttonObject.setText(btn.buttonName);
			btn.buttonObject.Update();
			btn.buttonObject.setAlpha(0);
			btn.buttonObject.appear(GameOptions.Self.menuAppearTime).setDelay((GameOptions.Self.menuInterMenuDelay * currIndex) + (GameOptions.Self.menuAppearTime/5));
			retVal = btn.buttonObject.slideTo(new Vector2(0, curY), GameOptions.Self.menuAppearTime, EasingType.OutElasticSmall).setDelay(GameOptions.Self.menuInterMenuDelay * currIndex);
			currIndex++;
		}
		return retVal;
	}
	
	public Easing clear() {
		Easing retVal = null;
		int currIndex = 0;
		// Reverse changes the stored list in place, so the last button leaves first, and any later
		// draw or clear sees the reversed order.
		menuButtons.Reverse();
		foreach(GameMenuButton btn in menuButtons) {
			btn.buttonObject.disappear(GameOptions.Self.menuAppearTime).setDelay((GameOptions.Self.menuInterMenuDelay * currIndex) + (GameOptions.Self.menuAppearTime/5));
			// The side each button exits to follows its reversed index parity, and its Y stays
			// where it is.
			retVal = btn.buttonObject.slideTo(new Vector2(GameOptions.Self.menuAppearXDistance * ((currIndex % 2 == 0) ? -1 : 1), btn.buttonObject.y), GameOptions.Self.menuAppearTime, EasingType.InElasticSmall).setDelay(GameOptions.Self.menuInterMenuDelay * currIndex);
			currIndex++;
		}
		return retVal;
	}
	
	public void destroy() {
		EvilGui.Self.destroyGui(evilGuiGroup);
	}
}

/// <summary>
/// Holds a label text and click handler; draw fills buttonObject with the label it creates.
/// </summary>
public class GameMenuButton {
	public string buttonName;
	public EvilGuiComponent.EvilGuiEvent onClick;
	public EvilGuiLabel buttonObject;
	
	public GameMenuButton(string name, EvilGuiComponent.EvilGuiEvent handler) {
		this.buttonName = name;
		this.onClick = handler;
	}
}
