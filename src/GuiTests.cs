/*
 * Creates a scrolling container of ten identical 50 by 100 panels stacked vertically with one unit
 * of absolute spacing and clipped to its full 300 by 300 area, and offers a handler that moves a
 * container's horizontal slider.
 */
using UnityEngine;

public class GuiTests : MonoBehaviour {

    public Texture2D testImage;

    // Use this for initialization
    void Start () {
        // The root container sits at 100,100 with no parent; every panel below passes it as parent
        // and the same zero position, leaving placement to the container layout set afterwards.
        EvilGuiContainer cnt1=EvilGuiContainer.create("Test.cnt",100,100,300,300,null,EvilGuiComponent.Align.Top,EvilGuiComponent.Align.Left);
        EvilGuiPanel pn1=EvilGuiPanel.create("Test.pn1",0,0,50,100,cnt1,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
        EvilGuiPanel pn2=EvilGuiPanel.create("Test.pn2",0,0,50,100,cnt1,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
        EvilGuiPanel pn3=EvilGuiPanel.create("Test.pn3",0,0,50,100,cnt1,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
        EvilGuiPanel pn4=EvilGuiPanel.create("Test.pn4",0,0,50,100,cnt1,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
        EvilGuiPanel pn5=EvilGuiPanel.create("Test.pn5",0,0,50,100,cnt1,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
        EvilGuiPanel pn6=EvilGuiPanel.create("Test.pn6",0,0,50,100,cnt1,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
        EvilGuiPanel pn7=EvilGuiPanel.create("Test.pn7",0,0,50,100,cnt1,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
        EvilGuiPanel pn8=EvilGuiPanel.create("Test.pn8",0,0,50,100,cnt1,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
        EvilGuiPanel pn9=EvilGuiPanel.create("Test.pn9",0,0,50,100,cnt1,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
        EvilGuiPanel pn10=EvilGuiPanel.create("Test.pn10",0,0,50,100,cnt1,EvilGuiComponent.Align.Bottom,EvilGuiComponent.Align.Left);
        cnt1.setSpacing(1,EvilGuiContainer.SpacingType.Absolute);
        cnt1.setLayout(EvilGuiContainer.ContainerLayout.VerticalStacked,EvilGuiComponent.Align.Top);
        // Stacked at 100 units each plus spacing, the ten panels are far taller than the 300 unit
        // clip area, so most of them are reachable only through scrolling.
        cnt1.enableScrolling(true);
        cnt1.setClipArea(0,0,300,300);
    }

    /// <summary>
    /// Matches the (coords, component) shape of component event callbacks; the cast throws
    /// InvalidCastException if the component is not an EvilGuiContainer.
    /// </summary>
    public void hndl(Vector3 coords, EvilGuiComponent cmp) {
        EvilGuiContainer cnt=(EvilGuiContainer)cmp;
        // The += writes the field first and passes the new value, e.g. sliderPosX 5 becomes 6 and
        // setSliderPos(6,0) is called, so each click shifts one unit and resets the vertical
        // position to 0.
        cnt.setSliderPos(cnt.sliderPosX+=1,0);
        Debug.Log("Click");
    }

    // Update is called once per frame
    void Update () {

    }
}
