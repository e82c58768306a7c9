/*
 * Static helpers that build EvilGui components for a timed message, left- or right-anchored dialog
 * boxes and a modal window. message creates a label under the "Message" group, chains a slide-in
 * and a slide-out easing, and destroys the label when its fade-out completes. The dialog builders
 * create a panel, a portrait image and a text label that share one random suffix, and return them
 * together as a Dialog. modalWindow builds a full-screen container whose children all use fixed
 * "Modal." names, so destroyModal can remove the whole window by that group name.
 */
using System;
using UnityEngine;

public class GuiHelper
{

    public GuiHelper()
    {

    }

    /// <summary>
    /// With T = GameOptions.Self.menuAppearTime, the label slides in over T/3, and the slide-out
    /// (T/4) is queued behind it with stayTime as its delay. The fade-out (T/3) is delayed by T/3 +
    /// stayTime, so with T = 0.9 and stayTime = 2 it is delayed by 2.3.
    /// </summary>
    public static Easing message(string message, float stayTime)
    {
        // The "Message." prefix places the label in the group that the completion handler below
        // destroys by name.
        EvilGuiLabel lb = EvilGuiLabel.create("Message.msg_" + UnityEngine.Random.Range(0, 10000), message, 0.0f, 0.07f);
        lb.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        lb.setSkin("GAME_Message_Text");
        lb.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
        lb.Update();
        lb.appear(GameOptions.Self.menuAppearTime);
        // Adding 2000 puts messages above the modal container, which is only raised by 1000.
        lb.zorder = lb.zorder + 2000;
        // The label starts menuAppearXDistance to the right at its own height and slides to its
        // laid-out position.
        Easing appearEasingA = lb.slideFrom(new Vector2(GameOptions.Self.menuAppearXDistance, lb.y), GameOptions.Self.menuAppearTime / 3, EasingType.OutCubic);
        Easing disappearEasing = lb.disappear(GameOptions.Self.menuAppearTime / 3).setOnEasingComplete(delegate()
        {
            EvilGui.Self.destroyGuiComponent("Message", lb.name);
        }).setDelay(GameOptions.Self.menuAppearTime / 3 + stayTime);
        // The slide-out moves from x = 0 to the negative distance, so the label leaves on the side
        // opposite to where it entered.
        Easing appearEasingB = lb.slideInOut(new Vector2(0, lb.y), new Vector2(-GameOptions.Self.menuAppearXDistance, lb.y), GameOptions.Self.menuAppearTime / 4, EasingType.InCubic).setDelay(stayTime);
        // Queuing makes the slide-out wait for the slide-in to finish before its own delay
        // applies.
        appearEasingA.queueEasing(appearEasingB);
        // The slide-out easing is returned so callers can hook onto the message's exit.
        return appearEasingB;
    }

    /// <summary>
    /// Builds the panel at (x, y) anchored top-left, with the portrait offset by (-0.05, -0.11)
    /// from the same point. The text starts 0.3 into the panel, clear of the portrait. Nothing here
    /// destroys the components; the caller keeps them through the returned Dialog.
    /// </summary>
    public static Dialog dialogBoxLeft(string text, string image, float x, float y)
    {
        // One random suffix ties the names of the panel, image and label of this box together.
        int rand = UnityEngine.Random.Range(0, 1000000);
        EvilGuiPanel lb = EvilGuiPanel.create("DialogBox.P_" + rand, x, y, 0.7f, 0.25f, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
        lb.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        lb.setSkin("Dialog_Box");

        EvilGuiImage lbI = EvilGuiImage.create("DialogBox.I_" + rand, ResourceManager.loadTexture(image), x - 0.05f, y - 0.11f, -1, 0.35f, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
        lbI.setCoordsType(EvilGuiComponent.CoordsType.Relative);

        EvilGuiLabel lb2 = EvilGuiLabel.create("DialogBox_L_" + rand, text, 0.3f, 0.06f, lb);
        lb2.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        lb2.setSkin("Dialog_Label");
        lb2.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
        lb2.setFontSize(0.2f);

        return new Dialog()
        {
            backGround = lb,
            character = lbI,
            dialog = lb2
        };
    }

    /// <summary>
    /// Mirror of dialogBoxLeft, anchored top-right. The text label is placed 0.03 into the panel
    /// and is given its alignment at creation.
    /// </summary>
    public static Dialog dialogBoxRight(string text, string image, float x, float y)
    {
        int rand = UnityEngine.Random.Range(0, 1000000);
        EvilGuiPanel lb = EvilGuiPanel.create("DialogBox.P_" + rand, x, y, 0.7f, 0.25f, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);
        lb.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        lb.setSkin("Dialog_Box");

        EvilGuiImage lbI = EvilGuiImage.create("DialogBox.I_" + rand, ResourceManager.loadTexture(image), x - 0.05f, y - 0.11f, -1, 0.35f, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Right);
        lbI.setCoordsType(EvilGuiComponent.CoordsType.Relative);

        EvilGuiLabel lb2 = EvilGuiLabel.create("DialogBox_L_" + rand, text, 0.03f, 0.06f, lb, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
        lb2.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        lb2.setSkin("Dialog_Label");
        lb2.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
        lb2.setFontSize(0.2f);

        return new Dialog()
        {
            backGround = lb,
            character = lbI,
            dialog = lb2
        };
    }

    /// <summary>
    /// Each buttons[i] gets delegates[i] as its onMouseUp handler, so delegates needs at least as
    /// many entries as buttons. Otherwise indexing throws, and any extra delegates are ignored.
    /// </summary>
    public static void modalWindow(string title, string _text,
        string[] buttons, params EvilGuiComponent.EvilGuiEvent[] delegates)
    {
        // A 1x1 relative container covers the whole screen, behind the centred panel.
        EvilGuiContainer container = EvilGuiContainer.create("Modal.bg", 0, 0, 1f, 1f);
        container.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        //Sets the zorder of the container to a high value...
        container.zorder = container.zorder + 1000;
        //Therfore this is also safe...
        container.gatherClicks = true;
        container.gatherMoves = true;

        // The panel is half the screen in each direction and centred inside the background
        // container.
        EvilGuiPanel panel = EvilGuiPanel.create("Modal.panel", 0, 0, 0.5f, 0.5f, container, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
        panel.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        panel.setSkin("Dialog_Box");
        panel.setColor(Color.white);

        //Contsruct a 'title-label'
        EvilGuiLabel label = EvilGuiLabel.create("Modal.title", title, 0, 0.05f, panel, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
        label.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        label.setSkin("GAME_MenuButton");
        label.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
        label.setFontSize(0.15f);

        EvilGuiLabel label2 = EvilGuiLabel.create("Modal.text", _text, 0.03f, 0.2f, panel);
        label2.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        label2.setSkin("Dialog_Label");
        label2.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
        label2.setFontSize(0.12f);

        // The button strip fills 0.9 of the panel width and sits along its bottom edge.
        EvilGuiContainer containerButtons = EvilGuiContainer.create("Modal.cnt", 0, 0, 0.9f, 0.32f, panel, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Middle);
        containerButtons.setCoordsType(EvilGuiComponent.CoordsType.Relative);

        int i = 0;
        foreach (string button in buttons)
        {
            // Buttons are created at (0, 0) because the distributed layout set after the loop
            // positions them.
            EvilGuiLabel buttonLabel = EvilGuiLabel.create("Modal.label" + i, button, 0, 0, containerButtons, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
            buttonLabel.setCoordsType(EvilGuiComponent.CoordsType.Relative);
            buttonLabel.setSkin("GAME_MenuButton");
            buttonLabel.setFontSize(0.6f);
            buttonLabel.registerDelegate("onMouseUp", delegates[i]);

            i++;
        }

        //Set a distributed layout for the container. The buttons in it will therfore be distributed by the container.
        //Look at the determined 'GUIContainer'-methods for more informations on layouts.
        containerButtons.setLayout(EvilGuiContainer.ContainerLayout.HorizontalDistributed, EvilGuiComponent.Align.Left);

    }

    /// <summary>
    /// Removes every component in the "Modal" group, which covers the background, panel, labels and
    /// buttons built by modalWindow.
    /// </summary>
    public static void destroyModal()
    {
        EvilGui.Self.destroyGui("Modal");
    }

}
