/*
 * Builds a fresh GUI through GuiScene for each test and drives it with frame steps, clicks and
 * drags. It then checks layout numbers, event delegates, text entry, modal blocking, the GuiHelper
 * dialogs and messages, the game menu and the demo setup. Components take ids under "T.", and one
 * test removes them together with destroyGui("T"). Sizes come from the test font at size 16, and
 * positions are screen pixels with y up.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The mesh GUI.
public class EvilGuiTests {
	/// <summary>
	/// Field initialisers run for every test instance, so each test starts with a newly built
	/// scene.
	/// </summary>
	readonly EvilGui gui = GuiScene.Build();

	[Fact]
	public void LabelSizeComesFromItsBMFontText() {
		EvilGuiLabel lbl = EvilGuiLabel.create("T.lbl", "Hello", 10, 20);
		GuiScene.Step(1);
		// The height is the skin's font size, 16. ry places the label's top 20 px below the top of
		// the screen in y-up pixels: Screen.height − 16 − 20.
		Assert.Equal(40, lbl.rw);
		Assert.Equal(16, lbl.rh);
		Assert.Equal(Screen.height - 16 - 20, lbl.ry);
		lbl.setText("Hi you\nab");
		lbl.setFontScale(2);
		GuiScene.Step(1);
		// Two lines at font scale 2 make 2 · 16 · 2 = 64 px.
		Assert.Equal(64, lbl.rh);
		Assert.Equal(90, lbl.rw);
		// The lookup finds the label by its id without the "T." prefix.
		Assert.Same(lbl, gui.getComponent<EvilGuiLabel>("lbl"));
		Assert.Null(gui.getSkin("NoSuchSkin"));
	}

	[Fact]
	public void ContainersStackAndDistributeTheirChildren() {
		EvilGuiContainer cnt = EvilGuiContainer.create("T.cnt", 0, 0, 300, 300);
		List<EvilGuiPanel> kids = new List<EvilGuiPanel>();
		for (int i = 0; i < 3; i++) kids.Add(EvilGuiPanel.create("T.p" + i, 0, 0, 50, 100, cnt));
		cnt.setSpacing(10, EvilGuiContainer.SpacingType.Absolute);
		cnt.setLayout(EvilGuiContainer.ContainerLayout.VerticalStacked, EvilGuiComponent.Align.Top);
		// Stacked from the top with 10 px of absolute spacing, each 100 px panel starts 110 below
		// the one before. The content height counts three panels and three gaps, 330.
		Assert.Equal(new float[] { 0, 110, 220 }, kids.ConvertAll(k => k.y));
		Assert.Equal(330, cnt.contentHeight);
		cnt.setLayout(EvilGuiContainer.ContainerLayout.HorizontalDistributed, EvilGuiComponent.Align.Left);
		// Distributed across 300 px, the last 50 px panel starts at 300 − 50 = 250, and the two
		// gaps are equal, so the panels start at 0, 125 and 250.
		Assert.Equal(new float[] { 0, 125, 250 }, kids.ConvertAll(k => k.x));
		// Screen positions are the container's rx plus each child's local x.
		Assert.Equal(new[] { cnt.rx, cnt.rx + 125, cnt.rx + 250 }, kids.ConvertAll(k => k.rx));
		EvilGuiContainer one = EvilGuiContainer.create("T.one", 0, 0, 300, 300);
		EvilGuiPanel.create("T.only", 0, 0, 50, 100, one);
		one.setLayout(EvilGuiContainer.ContainerLayout.HorizontalDistributed, EvilGuiComponent.Align.Left);
		// With a single child, the distributed content width is the container's whole 300.
		Assert.Equal(300, one.contentWidth);
	}

	[Fact]
	public void PanelWithoutBackgroundTextureIsDrawnAndItsGuiDestroyed() {
		// Drops the skin's background texture so the panel must be drawn without one.
		gui.getSkin("Generic").normal.backGroundTexture = null;
		EvilGuiPanel p = EvilGuiPanel.create("T.p", 0, 0, 200, 100);
		GuiScene.Step(1);
		Assert.NotEmpty(p.GetComponent<MeshFilter>().mesh.triangles);
		gui.destroyGui("T");
		GuiScene.Step(1);
		// Unity's bool conversion of a destroyed object is false.
		Assert.False(p);
	}

	[Fact]
	public void ClickReachesOnlyTheTopComponent() {
		List<string> got = new List<string>();
		EvilGuiPanel low = EvilGuiPanel.create("T.low", 100, 100, 200, 200);
		EvilGuiPanel high = EvilGuiPanel.create("T.high", 150, 150, 100, 100);
		high.zorder = 5;
		low.registerDelegate("onMouseUp", (c, cmp) => got.Add("low"));
		high.registerDelegate("onMouseUp", (c, cmp) => got.Add("high"));
		GuiScene.Step(1);
		// high lies over low with the higher zorder, so only high's handler fires.
		GuiScene.Click(high);
		Assert.Equal(new[] { "high" }, got);
		// This point lies in low but outside high, which starts 50 px further in.
		GuiScene.Click(low.rx + 10, low.ry + 10);
		Assert.Equal(new[] { "high", "low" }, got);
	}

	[Fact]
	public void RemovingOneHandlerOrClickGatheringLeavesTheOthersWorking() {
		List<string> got = new List<string>();
		EvilGuiPanel p = EvilGuiPanel.create("T.p", 100, 100, 200, 200);
		p.registerDelegate("onMouseDown", (c, cmp) => got.Add("down"));
		p.registerDelegate("onMouseUp", (c, cmp) => got.Add("up"));
		p.registerDelegate("onFocus", (c, cmp) => got.Add("focus"));
		p.registerDelegate("onDragMove", (c, cmp) => got.Add("drag"));
		GuiScene.Step(1);
		p.gatherClicks = false;
		GuiScene.Drag(p.rx + 100, p.ry + 100, p.rx + 50, p.ry + 50);
		// With gatherClicks off, a drag reports only onDragMove, with no down, up or focus.
		Assert.Equal(new[] { "drag" }, got);
		p.gatherClicks = true;
		p.removeDelegate("onFocus");
		p.removeDelegate("onMouseUp");
		GuiScene.Click(p);
		// With onFocus and onMouseUp removed, onMouseDown still fires.
		Assert.Equal(new[] { "drag", "down" }, got);
		p.removeDelegate("onDragMove");
		// onMouseDown keeps firing after onDragMove is removed too.
		GuiScene.Click(p);
		Assert.Equal(new[] { "drag", "down", "down" }, got);
	}

	[Fact]
	public void TextFieldTakesTypingArrowsAndEnter() {
		EvilGuiText txt = EvilGuiText.create("T.txt", "", 10, 10, 200, 30);
		txt.setSkin("EvilGuiText");
		string entered = null;
		int ups = 0;
		txt.registerDelegate("onPressEnter", (c, cmp) => entered = txt.getText());
		txt.registerDelegate("onUpArrow", (c, cmp) => ups++);
		GuiScene.Step(1);
		GuiScene.Click(txt);
		Assert.True(txt.focused());
		// The backspace deletes the character before it, so the field holds "ac".
		Input.AddInputString("ab\bc");
		GuiScene.Step(1);
		Input.SetKey(KeyCode.UpArrow, true);
		Input.SetKey(KeyCode.UpArrow, false);
		GuiScene.Step(2);
		// The newline fires onPressEnter with "acd", and the label shows the same text.
		Input.AddInputString("d\n");
		GuiScene.Step(1);
		Assert.Equal("acd", entered);
		Assert.Equal(1, ups);
		Assert.Equal("acd", txt.labelScript.text);
	}

	[Fact]
	public void ModalWindowBlocksWhatIsBelowAndCallsItsButtons() {
		int below = 0;
		List<string> got = new List<string>();
		EvilGuiPanel under = EvilGuiPanel.create("T.under", 0, 0, Screen.width, Screen.height);
		under.registerDelegate("onMouseUp", (c, cmp) => below++);
		GuiHelper.modalWindow("Pause", "Back to menu?", new[] { "yes", "no" }, (c, cmp) => got.Add("yes"), (c, cmp) => got.Add("no"));
		GuiScene.Step(1);
		// label1 is the second button, "no", which calls the second handler.
		GuiScene.Click(gui.getComponent("label1"));
		// (5, 5) falls outside the dialog, and the modal background takes the click, so the
		// full-screen panel below counts nothing.
		GuiScene.Click(5, 5);
		Assert.Equal(new[] { "no" }, got);
		Assert.Equal(0, below);
		GuiHelper.destroyModal();
		GuiScene.Step(1);
		Assert.Null(gui.getComponent("label1"));
		// With the modal gone, the same point reaches the panel underneath.
		GuiScene.Click(5, 5);
		Assert.Equal(1, below);
	}

	[Fact]
	public void WindowButtonImageAndDialogBoxes() {
		EvilGuiWindow win = EvilGuiWindow.create("T.win", "Title", 10, 10, 300, 200, true);
		EvilGuiButton btn = EvilGuiButton.create("T.btn", "OK", 20, 20, 100, 40, win);
		EvilGuiImageButton ib = EvilGuiImageButton.create("T.ib", new Texture2D(32, 32), 200, 200, 64, 64, 32, 32);
		int clicks = 0;
		btn.registerDelegate("onMouseUp", (c, cmp) => clicks++);
		ib.registerDelegate("onMouseUp", (c, cmp) => clicks += 10);
		GuiScene.Step(1);
		Assert.Equal("Title", win.titleScript.text);
		Assert.Equal(100, btn.panelScript.rw);
		GuiScene.Click(btn);
		GuiScene.Click(ib);
		Assert.Equal(1, clicks);	// the modal window's background covers the image button
		// Empties the texture pool before the dialog box loads its skin texture.
		ResourceManager.pooledTextures = new Dictionary<string, Texture2D>();
		Dialog d = GuiHelper.dialogBoxLeft("Hello", "Textures/Gui/skin", 0.1f, 0.1f);
		GuiScene.Step(1);
		Assert.Equal("Hello", d.dialog.text);
		Assert.True(d.dialog.rh > 0);
		GameObject first = new GameObject("first"), second = new GameObject("second");
		EvilGui3DModel holder = EvilGui3DModel.create("T.model", first, 10, 10, 2);
		// The first model sits at (0, 2, 0) under the holder.
		Assert.Equal(new Vector3(0, 2, 0), first.transform.localPosition);
		holder.setModel(second);
		GuiScene.Step(1);
		// setModel destroys the previous model and parents the new one to the holder.
		Assert.False(first);
		Assert.Same(holder.transform, second.transform.parent);
	}

	[Fact]
	public void MessageSlidesInAndGoes() {
		GuiHelper.message("Saved", 0.5f);
		GuiScene.Step(2);
		EvilGuiLabel lbl = null;
		// The last component in the "Message" group is the message label.
		foreach (EvilGuiComponent c in gui.root["Message"]) lbl = (EvilGuiLabel)c;
		Assert.Equal("Saved", lbl.text);
		// Twenty 0.1 s frames run 2 s past the 0.5 s given. By then the group is empty and the
		// label destroyed.
		GuiScene.Step(20);
		Assert.Empty(gui.root["Message"]);
		Assert.False(lbl);
	}

	[Fact]
	public void SimpleGameMenuDrawsClicksAndClears() {
		string chosen = null;
		SimpleGameMenu menu = new SimpleGameMenu("MENU", new List<GameMenuButton> {
			new GameMenuButton("Start", (c, cmp) => chosen = "Start"), new GameMenuButton("Options", (c, cmp) => chosen = "Options") }, 0);
		bool drawn = false;
		menu.draw().setOnEasingComplete(() => drawn = true);
		GuiScene.Step(10);
		Assert.True(drawn);
		EvilGuiLabel options = gui.getComponent<EvilGuiLabel>("Button_1");
		// After the appear animation, the buttons rest at x 0.
		Assert.Equal(0, options.x);
		GuiScene.Click(options);
		Assert.Equal("Options", chosen);
		menu.clear();
		GuiScene.Step(10);
		// clear moves the buttons out by GameOptions.menuAppearXDistance, which GuiScene sets to
		// 1, so they end at x −1.
		Assert.Equal(-1, options.x, 3);
		menu.destroy();
		GuiScene.Step(1);
		Assert.False(options);
	}

	[Fact]
	public void DemosAndSkinManager() {
		new GameObject("setup").AddComponent<GuiSetup>();
		new GameObject("tests").AddComponent<GuiTests>();
		GuiScene.Step(2);
		EvilGuiContainer cnt = gui.getComponent<EvilGuiContainer>("cnt");
		EvilGuiPanel pn2 = gui.getComponent<EvilGuiPanel>("pn2");
		Assert.Equal(101, pn2.y);
		Vector4 clip = gui.getComponent("Panel0").getClipAreaScreenSpace();
		// The clip area comes back as fractions of the screen, and scaling by 1024 × 768 turns it
		// into pixels.
		Assert.Equal(new Vector4(50, 418, 350, 718), new Vector4(clip.x * 1024, clip.y * 768, clip.z * 1024, clip.w * 768));
		// Dragging 200 px upward inside cnt scrolls it, and each child's y then drops by
		// sliderPosY.
		GuiScene.Drag(cnt.rx + 50, cnt.ry + 50, cnt.rx + 50, cnt.ry + 250);
		Assert.True(cnt.sliderPosY > 0);
		Assert.Equal(101 - cnt.sliderPosY, pn2.y);
		SkinManager sm = gui.transform.FindChild("Skins").gameObject.AddComponent<SkinManager>();
		// GuiScene makes one skin for each of the 12 names in its list.
		Assert.Equal(12, sm.skins.Count);
	}
}
