/*
 * Lays out child components inside a container, either leaving them free or placing them one after
 * another along one axis. create builds the GameObject, names and skins it, sets its size and
 * registers it under an optional parent. setLayout and setSliderPos both lead to onLayoutChange,
 * which picks the stacking or distributing routine for the current layout. Distributing first
 * works out the spacing from the leftover space and then stacks. Stacking puts each child at an
 * absolute offset shifted by the slider position, updates it at once, and marks children lying
 * fully outside the container as clippedOut.
 */
using UnityEngine;

public class EvilGuiContainer : EvilGuiComponent
{
    //contains its childs based on a layout

    //container props
    public enum ContainerLayout { Free, VerticalStacked, HorizontalStacked, VerticalDistributed, HorizontalDistributed }
    public ContainerLayout layout;
    public Align layoutAlign;
    public float spacing;
    public enum SpacingType { Absolute, Relative }
    public SpacingType spacingType;

    public static EvilGuiContainer create(string name, float x, float y, float w, float h)
    {
        return create(name, x, y, w, h, null, Align.Top, Align.Left);
    }
    
    public static EvilGuiContainer create(string name, float x, float y, float w, float h, EvilGuiComponent parentComponent)
    {
        return create(name, x, y, w, h, parentComponent, Align.Top, Align.Left);
    }
    
    public static EvilGuiContainer create(string name, float x, float y, float w, float h, EvilGuiComponent parentComponent, Align verticalAlign, Align horizontalAlign)
    {
        var egui = EvilGui.instance();
        var gameObj = new GameObject();
        var newContainer = gameObj.AddComponent("EvilGuiContainer") as EvilGuiContainer;
        newContainer.setName(name);
        newContainer.setSkin("Generic");
        newContainer.InitGui(x, y, w, h, verticalAlign, horizontalAlign);
        newContainer.evilgui = egui;
        // Components that later register with this container as parent are parented to this
        // transform through setParent.
        newContainer.attachTransform = newContainer.transform;
        newContainer.register(parentComponent);
        newContainer.layout = ContainerLayout.Free;
        return newContainer;
    }

    public void onScroll(Vector3 delta, EvilGuiComponent cmp)
    {
        setSliderPos(sliderPosX - delta.x, sliderPosY - delta.y);
    }
    public void enableScrolling(bool scroll)
    {
        //charge event for dragging
        if (!scrollable && scroll)
        {
            // registerDelegate turns gatherMoves on, so EvilGui scans this container for drags;
            // removeDelegate turns it off again once no drag handler remains.
            registerDelegate("onDragMove", new EvilGuiEvent(onScroll));
        }
        if (scrollable && !scroll)
        {
            removeDelegate("onDragMove");
        }
        scrollable = scroll;
    }
    public void setSpacing(float _spacing, SpacingType _type)
    {
        spacing = _spacing;
        spacingType = _type;
    }
    public void setLayout(ContainerLayout _layout, Align _align)
    {
        layout = _layout;
        layoutAlign = _align;
        // Update redraws the container first, so its rx, ry, rw and rh are current before the
        // children are placed against them.
        Update();
        onLayoutChange();
    }
    //some containers can be scrollable atributes
    public float sliderPosX;//slider pos relative to the content
    public float sliderPosY;
    public float contentWidth;
    public float contentHeight;
    public bool scrollable;

    public void setSliderPos(float xpos, float ypos)
    {
        sliderPosX = xpos;
        sliderPosY = ypos;
        onLayoutChange();
    }

    public Vector2 getSliderPos()
    {
        return new Vector2(sliderPosX, sliderPosY);
    }

    public void onLayoutChange()
    {
        switch (layout)
        {
            case ContainerLayout.Free:
                break;

            case ContainerLayout.HorizontalStacked:
                stackHorizontally();
                break;

            case ContainerLayout.VerticalStacked:
                stackVertically();
                break;

            case ContainerLayout.HorizontalDistributed:
                distributeHorizontally();
                break;

            case ContainerLayout.VerticalDistributed:
                distributeVertically();
                break;
        }
    }

    public void distributeHorizontally()
    {
        float totalWidth = 0;
        {
            foreach (EvilGuiComponent c in childs)
            {
                // Only the position types become absolute; a child's width can stay relative, and
                // Update is needed so c.rw holds its current pixel width.
                c.coordsType_X = CoordsType.Absolute;
                c.coordsType_Y = CoordsType.Absolute;
                c.Update();
                totalWidth += c.rw;
            }
        }

        var spaceLeft = rw - totalWidth;
        // The leftover space goes into the gaps between children; Max keeps the divisor at least
        // 1. For example, with rw 300 and three children 60 wide, spaceLeft is 120 and spacing is
        // 60. A single child gets all the leftover space as spacing.
        setSpacing(spaceLeft / Mathf.Max(childs.Count - 1, 1), SpacingType.Absolute);
        stackHorizontally();
    }
    public void distributeVertically()
    {
        float totalHeight = 0;
        {
            foreach (EvilGuiComponent c in childs)
            {
                c.coordsType_X = CoordsType.Absolute;
                c.coordsType_Y = CoordsType.Absolute;
                c.Update();
                totalHeight += c.rh;
            }
        }

        var spaceLeft = rh - totalHeight;
        setSpacing(spaceLeft / Mathf.Max(childs.Count - 1, 1), SpacingType.Absolute);
        stackVertically();
    }

    public void stackHorizontally()
    {
        float totalWidth = 0;
        float _spacing = spacing;

        if (spacingType == SpacingType.Relative)
        {
            // Relative spacing is a fraction of the container width, so 0.05 with rw 400 gives 20
            // pixels.
            _spacing = rw * spacing;
        }

        // The slider is clamped to 0 through contentWidth - rw, with Max applied last so it
        // becomes 0 when the content is narrower than the container. contentWidth comes from the
        // previous stacking pass.
        sliderPosX = Mathf.Min(sliderPosX, contentWidth - rw);
        sliderPosX = Mathf.Max(sliderPosX, 0);

        {
            foreach (EvilGuiComponent c in childs)
            {
                c.coordsType_X = CoordsType.Absolute;
                c.coordsType_Y = CoordsType.Absolute;
                c.horizontalAlign = layoutAlign;
                // Right and Middle alignment measure x from the opposite side, so the sign flips
                // to make a larger slider value move children in the same screen direction as with
                // Left.
                c.x = totalWidth - (layoutAlign == Align.Left ? 1 : -1) * sliderPosX;
                // The child is updated now so that c.rx and c.rw reflect the new x before the clip
                // test and the running total.
                c.Update();
                if (c.rx + c.rw < rx || c.rx > rx + rw)
                {
                    c.clippedOut = true;
                }
                else
                {
                    c.clippedOut = false;
                }
                // Spacing is also added after the last child, so contentWidth includes one
                // trailing gap, for example two children 50 wide with spacing 10 give 120.
                totalWidth += c.rw + _spacing;
            }
        }
        contentWidth = totalWidth;
    }

    public void stackVertically()
    {
        float totalHeight = 0;
        float _spacing = spacing;
        if (spacingType == SpacingType.Relative)
        {
            _spacing = rh * spacing;
        }

        sliderPosY = Mathf.Min(sliderPosY, contentHeight - rh);
        sliderPosY = Mathf.Max(sliderPosY, 0);

        {
            foreach (EvilGuiComponent c in childs)
            {
                c.verticalAlign = layoutAlign;
                c.coordsType_X = CoordsType.Absolute;
                c.coordsType_Y = CoordsType.Absolute;
                // This uses the same sign rule as stackHorizontally, with Top taking the role of
                // Left.
                c.y = totalHeight - (layoutAlign == Align.Top ? 1 : -1) * sliderPosY;
                c.Update();
                if (c.ry + c.rh < ry || c.ry > ry + rh)
                {
                    c.clippedOut = true;
                }
                else
                {
                    c.clippedOut = false;
                }
                totalHeight += c.rh + _spacing;
            }
        }
        contentHeight = totalHeight;
    }
}
