/*
 * Shows an image with a dialog panel and label, built in the constructor at alpha 0 and faded in
 * over 0.2 seconds on entering. A tap fades the image out. Its completion callback destroys the
 * image and sets exit, and the next update advances the sequence.
 */
using UnityEngine;

public class SequenceState_ShowImage : SequenceState {

	EvilGuiImage img;
	string prefix;
	bool exit;

	public SequenceState_ShowImage(string _prefix, string image, string text) {
		prefix = _prefix;
		Texture tex = ResourceManager.loadTexture(image);

		// The random suffix between 1 and 999 sets these component names apart under the shared
		// prefix.
		img = EvilGuiImage.create(prefix + ".IMG_" + Random.Range(1,1000), tex,
			0f, -0.06f, -1f, 0.8f, null, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
		img.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		img.zorder += 100;
		img.gatherClicks = true;

		EvilGuiPanel panel = EvilGuiPanel.create(prefix + ".PNL_" + Random.Range(1,1000), 0f, -0.17f, 1f, 0.2f,img,
			EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Middle);
		panel.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		panel.setSkin("Dialog_Box");

		EvilGuiLabel lab = EvilGuiLabel.create(prefix + ".TXT_" + Random.Range(1,1000), text, 0.03f, 0.06f, panel);
		lab.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		lab.setSkin("Dialog_Label");
		lab.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
		lab.setFontSize(0.2f);		

		img.setAlpha(0);
	}
	
	public override void update() {
		// Each tap in a frame's gestures starts another fade-out, and each fade-out sets exit when
		// it completes.
		foreach(GestureSample gesture in GesturesTracker.getGestures()) {
			if(gesture.GestureType == GestureType.Tap) {
				img.disappear(0.2f).setOnEasingComplete(delegate {
					if(img != null)
						EvilGui.Self.destroyGuiComponent(prefix, img.name);
					exit = true;
				});
			}
		}
		if(exit) {
			next();	
		}
	}
	
	public override void resetState() {
		
	}

	public override void play() {
		img.appear(0.2f);
	}

	public override void pause() {

	}
	
	public override void onStateEnter() {
		img.appear(0.2f);
	}

	public override void onStateExit() {

	}

	public override void onStateAdded() {

	}
}
