/*
 * Single-line text input built from a frame panel, a text label and a blinking "_" cursor label
 * attached to that label. While focused, onInputUpdate reads typed characters from InputDirector
 * on the channel "EvilGuiText_"+name, or the whole text from an open touch keyboard. applyInput
 * then edits text, handling backspace, Enter and the maxChars limit. Enter unfocuses the field and
 * dispatches onPressEnter, and releasing Up or Down dispatches onUpArrow or onDownArrow for owners
 * that registered delegates.
 */
using UnityEngine;

public class EvilGuiText : EvilGuiComponent {
	
	public EvilGuiPanel panelScript;
	public EvilGuiLabel labelScript;
	public EvilGuiLabel cursorScript;
	public TimedExecution tm;
	public TouchScreenKeyboard virtualKeyboard;
	public TextMesh textmesh;
	
	// Gui attribs
	public string text = string.Empty;
	/// <summary>
	/// Typed characters beyond this length are dropped.
	/// </summary>
	public int maxChars = 100;
	
	public static EvilGuiText create (string name, string labeltext, float x, float y, float w, float h) {
		return create (name, labeltext, x, y, w, h, null, Align.Top, Align.Left);
	}
	
	public static EvilGuiText create (string name, string labeltext, float x, float y, float w, float h, EvilGuiComponent parentComponent)
	{
		return create (name, labeltext, x, y, w, h, parentComponent, Align.Top, Align.Left);
	}
	
	/// <summary>
	/// The children are created before w, h, x, y and alignment are set, and their offsets come
	/// from the "EvilGuiText" skin padding.
	/// </summary>
	public static EvilGuiText create(string name, string labeltext, float x, float y, float w, float h, EvilGuiComponent parentComponent, Align verticalAlign, Align horizontalAlign) {
		
		GameObject newGameObject = new GameObject();
		EvilGui evilgui = EvilGui.instance();
		EvilGuiText newText = newGameObject.AddComponent<EvilGuiText>();
		
		// ---------------------------------
		// Init script
		
		newText.setName(name);
		newText.attachTransform = newText.transform;
		
		// Register the component
		newText.register(parentComponent);
		
		// default on click true
		newText.gatherClicks = true;
		
		// Get default skin reference
		EvilGuiSkin refSkin = evilgui.getSkin("EvilGuiText");
		
		// Create panel
		newText.panelScript = EvilGuiPanel.create(name+"_frame", 0, 0, w, h, newText, Align.Top, Align.Left);
		newText.panelScript.gatherClicks = false;
		
		// Create a EvilGuiLabel
		newText.labelScript = EvilGuiLabel.create(name+"_label", labeltext, refSkin.normal.textHorizontalPadding, refSkin.normal.textVerticalPadding, newText.panelScript, refSkin.normal.textVerticalAlign, refSkin.normal.textHorizontalAlign);
		newText.labelScript.gatherClicks = false;
		newText.labelScript.setSkin("EvilGuiText");
		newText.labelScript.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
		
		// The cursor is a child of the text label, aligned bottom-right and pulled left by the
		// padding.
		newText.cursorScript = EvilGuiLabel.create(name+"_label_cursor", "_", -refSkin.normal.textHorizontalPadding, refSkin.normal.textVerticalPadding, newText.labelScript);
		newText.cursorScript.gatherClicks = false;
		newText.cursorScript.setSkin("EvilGuiText");
		newText.cursorScript.setAlignment(EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
		
		// Update parameters
		newText.evilgui = evilgui;
		newText.w = w;
		newText.h = h;
		newText.x = x;
		newText.y = y;
		newText.verticalAlign = verticalAlign;
		newText.horizontalAlign = horizontalAlign;
		
		newText.tm = new TimedExecution();
		
		
		return newText;
		
	}
	
	public override void onSkinChange(string skinName) {
		labelScript.setSkin(skinName);
		panelScript.setSkin(skinName);
		
		cursorScript.setSkin(skinName);
		cursorScript.setAlignment(Align.Bottom, Align.Right);
		// The cursor's x depends on the skin padding, so it is recomputed from the new skin.
		cursorScript.x = -cursorScript.skin.normal.textHorizontalPadding;
		
	}

	public string getText() {
		return text;
	}
		
	public void setText(string _text) {
		labelScript.setText(_text);
		text = _text;
		if (_text.Trim() == string.Empty) {
			labelScript.w = 0;
			labelScript.rw = 0;
		}
		
		refresh();
	}
	
	
	public override void onInputUpdate() {
		if (hasfocus) {
			
			string inputString = InputDirector.getInputString("EvilGuiText_"+name);
			
			// The touch keyboard holds the full text, so text is rebuilt from it each frame
			// instead of appended to. When the keyboard reports done, a newline goes through
			// applyInput to act as Enter, and the keyboard is dropped.
			if (virtualKeyboard != null) {
				if (virtualKeyboard.active) {
					text = string.Empty;
					applyInput(ref text, virtualKeyboard.text);
					if (virtualKeyboard.done) {
						applyInput(ref text, "\n");
						virtualKeyboard = null;
					}
					labelScript.setText(text);
				}
			}
			
			if (InputDirector.getKeyUp("EvilGuiText_"+name, KeyCode.UpArrow)) {
				dispatchEvent("onUpArrow",Vector3.zero, this);
			}
			if (InputDirector.getKeyUp("EvilGuiText_"+name, KeyCode.DownArrow)) {
				dispatchEvent("onDownArrow",Vector3.zero, this);
			}
			
			if ( (inputString != null) && (inputString.Length > 0) ) {
				// text is passed by ref, so if an onPressEnter handler calls setText, as Console
				// does to clear the line, the loop continues on the new value and the label then
				// shows it.
				applyInput(ref this.text, inputString);
				inputString = string.Empty;
				labelScript.setText(text);
				refresh();
			}
				
			
			// Blinks the cursor by alternating cursorUp and cursorDown through tm; unfocused
			// fields keep it hidden.
			tm.ToggleEvery(500, Time.deltaTime, cursorUp, cursorDown);
			
		} else { 
			cursorDown();
		}
	}
	
	protected override void _onFocus() {
		InputDirector.getFocus("EvilGuiText_"+name);
		// Takes InputDirector focus for this field's channel and opens a touch keyboard with empty
		// starting text.
		virtualKeyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, false,false,false,true); 
	}
	
	protected override void _onLostFocus() {
		InputDirector.releaseFocus("EvilGuiText_"+name);
	}
	
	public void unsetFocus() {
		_onLostFocus();
	}
			
	public void setFocus() {
		_onFocus();
	}
	
	private void cursorUp() {
		cursorScript.renderer.material.color = actualState.textColor;
	}
	
	
	private void cursorDown() {
		// Alpha 0 hides the cursor.
		cursorScript.renderer.material.color = new Color(actualState.textColor.r, actualState.textColor.g, skin.normal.textColor.b, 0);	
	}
	
	
	/// <summary>
	/// Applies input one character at a time and returns the edited string.
	/// </summary>
	protected string applyInput(ref string actual, string input) {
		
		foreach (char i in input) {
		
			// A tab stops processing and discards the rest of this input.
			if (i == '\t') {
				return actual;
				
			} else if (i == 8) { // backspace
				if (actual.Length != 0) {
					actual = actual.Substring(0, actual.Length-1);
				}
			} else if ((i == '\n') || (i == '\r')) { //enter
		
				//unfocus
				unfocus(panelScript);
				dispatchEvent("onPressEnter", Vector3.zero, this);
				
			} else {
				if (actual.Length < maxChars)
					actual += i;
			}
		}
		return actual;
	}

	
}
