/*
 * Builds three nested panels at start, each created inside the previous one at offset 100,100,
 * then clips the outer two panels to inner rectangles of their own area.
 */
using UnityEngine;

public class GuiSetup : MonoBehaviour {

    EvilGuiLabel  title_label;
    EvilGuiButton first_button;

	// Use this for initialization
	void Start () {

        EvilGuiPanel pn=EvilGuiPanel.create("Test.Panel0",0,0,400,400,null,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
        EvilGuiPanel spn=EvilGuiPanel.create("Test.Panel1",100,100,200,200,pn,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
        EvilGuiPanel ssp=EvilGuiPanel.create("Test.Panel2",100,100,100,100,spn,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
        spn.setClipArea(50,50,100,100);
        pn.setClipArea(50,50,300,300);
	}

    public void setup1() {
    }

	// Update is called once per frame
	void Update () {

	}
}
