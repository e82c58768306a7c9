using System.Collections.Generic;
using UnityEngine;

public class EvilGuiComponent : MonoBehaviour
{
    //components AUTOPOSITIONING
    //manual positioning controls scale, text size and other features of the component
    public  EvilGui evilgui;        //every component has this property
    public  EvilGuiSkin skin;       //skin used
    public string guiID;            //for skin changing...

    public  bool     hasfocus;      //indicating if the gui element has keyboard focus;

    //position and size
    [UnityEngine.SerializeField]
    protected CoordsType _coordsType_X;  //any number between 0 and 1 and
    [UnityEngine.SerializeField]
    protected CoordsType _coordsType_Y;  //any number > 1
    [UnityEngine.SerializeField]
    protected CoordsType _coordsType_W;
    [UnityEngine.SerializeField]
    protected CoordsType _coordsType_H;

    public   enum CoordsType { Absolute, Relative, RelativePosition, RelativeSize };

    
    [SerializeField]
    protected float _x;                 //gui element x position
    [SerializeField]
    protected float _y;                 //gui element y position
    [SerializeField]
    protected float    _w = 100;        //gui element width
    [SerializeField]
    protected float    _h = 100;        //gui element height
    [SerializeField]
    protected int    _zorder = 1;       //rendering order

    public enum Align   { Top, Bottom, Left, Right, Middle };
    public Align     _verticalAlign;                  //vertical align if other components are changing size
    public Align     _horizontalAlign = Align.Left;   //horizontal align if other components are changing size

    public   bool alwaysRefresh;           //should be indicated if positioning components use a third party (for example : easing library)

    public   int rx, ry;            //real x and y after autoPositioning and alignment
    public   int rw, rh;            //real width and height after being resized

    [SerializeField]
    protected   bool changed;           //indicate if something has changed since last onRender or initializations

    protected Transform attachTransform; //if you nest a component with respect to another one, all childs will have 
                                 //their parent transform changed to this one
    protected EvilGuiSkinState actualState;  //actualState, you can use eventHandlers for this too
    protected EvilGuiComponent  parentComponent; //who is my parent component

    public    List<EvilGuiComponent> childs; //my childs;

    //evilComponent events Descriptions
    //A dictionary between event names and delegates about them - many methods
    //this makes possible bidirectional communication between components
    public  delegate void EvilGuiEvent(Vector3 coords, EvilGuiComponent cmp);
    protected Dictionary<string, EvilGuiEvent> delegates;
    //because of dictionary restraints, we cant create a delegate for every event we want

    //focus events 
    //onFocus for gaining and onUnfocus for lossing
    
    //Click events
    //onClick(coords,cmp); mouse click event
    //onMouseDown(); button down event
    //onMouseUp(); button up event
    //onMouseEnter(); component detect the mouse over it
    //onMouseExit(); mouse is leaving the component area
    public bool _gatherMoves;
    protected EvilGuiComponent masterComponent;  //if you set this, it calls the inside events of the master and not ours.

    public    Camera guiCamera;         //camera, used for offsetX and offsetY, should not be used but can try 
                                        //changing parameters for example

    public    int axisOffsetX, axisOffsetY; //offsets, components have inside x, y offsets, and can have axis offsets

    public bool ready;              //if the component was registered in the gui, after autoposition and rendering
    public  string tagString;       //a tag that would help discrimination between several gui elements of the same type
    public object tagObject;        //a tag object
    public  Vector4 componentClipArea;  //clip Area   x0,y0,x1,y1  from 0 - 1 standard
    public  bool clip;              //indicate if you want it to be clipped or not. A component can be out of the clip area
    //but we don't want to show it
    public  bool clippedOut;        //if the clip area is out of the visible area.

    public int xclip = -1, yclip = -1, wclip = -1, hclip = -1; //specify that u want to clip the image from a box and not rx, ry, rw, rh;


    protected  float alphaValue = 1; //alpha value
    public  bool _gatherClicks = true; //since this is the heaviest call, it can be disabled for static gui
    public  float x
    {
        get { return _x; }
        set { _x = value; changed = true; }
    }
    public  float y
    {
        get { return _y; }
        set { _y = value; changed = true; }
    }
    public  float w
    {
        get { return _w; }
        set { _w = value; changed = true; }
    }
    public  float h
    {
        get { return _h; }
        set { _h = value; changed = true; }
    }
    public  int zorder
    {
        get { return _zorder; }
        set { _zorder = value; changed = true; }
    }
    public  Align verticalAlign
    {
        get { return _verticalAlign; }
        set { _verticalAlign = value; changed = true; }
    }
    public  Align horizontalAlign
    {
        get { return _horizontalAlign; }
        set { _horizontalAlign = value; changed = true; }
    }
    public  bool gatherClicks
    {
        get { return _gatherClicks; }
        set {
            _gatherClicks = value;
            if (value == true)
            {
                EvilGui.instance().addScannable(this);
            }
            else if (_gatherMoves == false)
            {
                EvilGui.instance().removeScannable(this);
            }
        }
    }
    public bool gatherMoves
    {
        get { return _gatherMoves; }
        set
        {
            _gatherMoves = value;
            if (value == true)
            {
                EvilGui.instance().addScannable(this);
            }
            else if (_gatherClicks == false)
            {
                EvilGui.instance().removeScannable(this);
            }
        }
    }
    void Awake()
    {
        delegates = new Dictionary<string, EvilGuiEvent>();
        childs = new List<EvilGuiComponent>();
        if (!evilgui)
        {
            evilgui = EvilGui.instance();
        }
    }

    public EvilGuiComponent setCoordsType(CoordsType type)
    {
        switch (type) {
            case CoordsType.Absolute:
            case CoordsType.Relative:
                coordsType_H = type;
                coordsType_W = type;
                coordsType_Y = type;
                coordsType_X = type;
                break;
            case CoordsType.RelativePosition:
                coordsType_Y = CoordsType.Relative;
                coordsType_X = CoordsType.Relative;
                coordsType_H = CoordsType.Absolute;
                coordsType_W = CoordsType.Absolute;
                break;
            case CoordsType.RelativeSize:
                coordsType_Y = CoordsType.Absolute;
                coordsType_X = CoordsType.Absolute;
                coordsType_H = CoordsType.Relative;
                coordsType_W = CoordsType.Relative;
                break;
        }
        recalcSizeAndPos();
        return this;
    }

    public CoordsType coordsType_X
    {
        get { return _coordsType_X; }
        set { _coordsType_X = value; changed = true; }
    }
    public CoordsType coordsType_Y
    {
        get { return _coordsType_Y; }
        set { _coordsType_Y = value; changed = true; }
    }
    public CoordsType coordsType_W
    {
        get { return _coordsType_W; }
        set { _coordsType_W = value; changed = true; }
    }
    public CoordsType coordsType_H
    {
        get { return _coordsType_H; }
        set { _coordsType_H = value; changed = true; }
    }
    
    public void recalcSizeAndPos()
    {
        //recalcRealSizeAnPos
        //automatic position and alignment routine - refreshes everytime that
        //the childs or the parent changes the position or size

        //refreshes the variables

        //Automatic positioning routine
        int x0 = 0;
        int y0 = 0;
        int ww = Screen.width;
        int hh = Screen.height;
        int parentX = 0;
        int parentY = 0;
        int swidth = 0;
        int sheight = 0;

        if (parentComponent != null)
        {
            x0 = parentComponent.rx;
            y0 = parentComponent.ry;
            ww = parentComponent.rw;
            hh = parentComponent.rh;
        }
        
        if (coordsType_X == CoordsType.Relative)
        {
            parentX = Mathf.RoundToInt(ww * x);
        }
        else
        {
            parentX = Mathf.CeilToInt(x);
        }
        if (coordsType_Y == CoordsType.Relative)
        {
            parentY = Mathf.RoundToInt(hh * y);
        }
        else
        {
            parentY = Mathf.CeilToInt(y);
        }

        if (coordsType_W == CoordsType.Relative)
        {
            swidth = Mathf.RoundToInt(ww * w);
        }
        else
        {
            swidth = Mathf.CeilToInt(w);
        }

        if (coordsType_H == CoordsType.Relative)
        {
            sheight = Mathf.RoundToInt(hh * h);
        }
        else
        {
            sheight = Mathf.CeilToInt(h);
        }

        rw = Mathf.CeilToInt(swidth);
        rh = Mathf.CeilToInt(sheight);

        beforePositioning();

        //position component relative to its parent
        //+ is down and right
        //check for vertical alignment and change y to its relative counterpart
        if (verticalAlign == Align.Top)
        {
            ry = hh - rh - parentY + y0;
        }
        if (verticalAlign == Align.Bottom)
        {
            ry =  parentY + y0;
        }
        if (verticalAlign == Align.Middle) {
            ry = hh/2 - rh/2 - parentY + y0;
        }

        //same now for x
        if (horizontalAlign == Align.Right)
        {
            rx = ww - rw - parentX + x0;
        }
        if (horizontalAlign == Align.Left)
        {
            rx = parentX + x0;
        }
        if (horizontalAlign == Align.Middle) {
            rx = ww/2 - rw/2 - parentX + x0;
        }

        //adds the axis offsets; by default they are 0
        rx += axisOffsetX;
        ry += axisOffsetY;

        //changed flag - refreshes the render
        changed = true;
    }
    public void registerDelegate(string eventName, EvilGuiEvent handler)
    {

        if (eventName == "onMouseUp" || eventName == "onMouseDown")
        {
            gatherClicks = true;
        }
        if (eventName == "onDragMove" || eventName == "onDragStart" || eventName == "onDragEnd")
        {
            gatherMoves = true;
        }
        delegates[eventName] = handler;
        evilgui.addScannable(this);
    }
    public void removeDelegate(string eventName) 
    {
        delegates.Remove(eventName);
        if ((eventName == "onMouseUp" || eventName == "onMouseDown") && !delegates.ContainsKey("onMouseUp") && !delegates.ContainsKey("onMouseDown"))
        {
            gatherClicks = false;
        }
        if ((eventName == "onDragMove" || eventName == "onDragStart" || eventName == "onDragEnd")
            && !delegates.ContainsKey("onDragMove") && !delegates.ContainsKey("onDragStart") && !delegates.ContainsKey("onDragEnd"))
        {
            gatherMoves = false;
        }
        if (delegates.Count == 0)
            evilgui.removeScannable(this);
    }
    public void dispatchEvent(string eventName, Vector3 coords, EvilGuiComponent cmp)
    {
        if (delegates.ContainsKey(eventName) && delegates[eventName] != null)
        {
            EvilGuiEvent ee = delegates[eventName];
            ee(coords, cmp);
        }
    }
    public EvilGuiComponent setSkin(string skinName)
    {
        skin = EvilGui.instance().getSkin(skinName);
        setState(GuiState.Normal);
        onSkinChange(skinName);
        return this;
    }
    public void setState(GuiState state)
    {
        //change the skin state of the component; this way you can have different skin looks for each state
        switch (state) 
        {
            case GuiState.Normal:
                actualState = skin.normal;
                break;

            case GuiState.Hover:
                actualState = skin.hover;
                break;

            case GuiState.Clicked:
                actualState = skin.clicked;
                break;
        }
        onStateChange(state);
        refresh();
    }

    public enum GuiState {  Normal, Hover, Clicked, Selected};

    public virtual void onSkinChange(string skinName) { }

    public virtual void onStateChange(GuiState state) 
    {
        foreach (EvilGuiComponent cm in childs) 
        {
            cm.setState(state);
        }
    }

    public Vector3 Map2D(int x, int y)
    {
        //maps a 2d screen space with the plane atached to the camera defined by
        //guiPlaneDistance - 1 pixel = 1 unit movement
        return guiCamera.ScreenToWorldPoint(new Vector3(x, y, evilgui.guiPlaneDistance) );
    }
    public Vector3 Map3D(Vector3 pos)
    {
        //maps an object in the 3D world space to our screen space and positions
        return guiCamera.WorldToScreenPoint(pos);
    }
    public EvilGuiComponent setName(string _name)
    {
        //sets the gui component name. you can specify a guiID - for skin changing
        string nm = "Default";
        string[] spl = _name.Split(new char[] { '.' } );
        if (spl.Length == 1)
        {
            name = spl[0];
            nm = "Default";
        }
        else
        {
            name = spl[1];
            nm = spl[0];
        }
        guiID = nm;
        gameObject.name = name;
        return this;
    }

    public EvilGuiComponent InitGui(float _x, float _y, float _w, float _h, Align _vAlign, Align _hAlign)
    {
        //Initializes the gui with its variables
        this.x = _x;
        this.y = _y;
        this.w = _w;
        this.h = _h;
        verticalAlign = _vAlign;
        horizontalAlign = _hAlign;
        return this;
    }
    public EvilGuiComponent addChild(EvilGuiComponent cmp)
    {
        childs.Add(cmp);
        return this;
    }
    public EvilGuiComponent register(EvilGuiComponent _parentComponent)
    {
        //registers the component to render. It adds it to the EvilGui main instance,
        //attaches it to the parent in the 3D world space if exists.
        if (_parentComponent)
        {
            if (_parentComponent.attachTransform != null)
            {
                setParent(_parentComponent.attachTransform);
            }
            else
            {
                setParent(_parentComponent.transform);
            }
        }
        else //if component is a free element in the screen, we gotta attach it to the main EvilGui instance
        {
            attachToGui();
        }
        EvilGui egui = EvilGui.instance();
        egui.addComponent(gameObject.GetComponent<EvilGuiComponent>());
        ready = true;
        refresh();
        return this;
    }

    public EvilGuiComponent attachToGui()
    {
        //attach the component to the main EvilGui Instance
        var egui = EvilGui.instance();
        transform.parent = egui.gameObject.transform;
        return this;
    }
    public EvilGuiComponent setParent(Transform _parent)
    {
        //nested component
        //so the positioning is super easy; good thing about this is that
        //it is super easy to create containers and out-of-rendering area thingies
        //its just a simple problem of getting the parent x,y + x,y and nothing more
        transform.parent = _parent;
        parentComponent = _parent.gameObject.GetComponent<EvilGuiComponent>(); //the parent is the direct tree parent
        parentComponent.addChild(gameObject.GetComponent<EvilGuiComponent>());
        zorder = parentComponent.zorder + 1;
        recalcSizeAndPos();
        return this;
    }   
    
    public void Update() 
    {
        drawComponent(false);
    }

    //draw component function checks for everything
    public void drawComponent(bool forceRedraw)
    {
        onInputUpdate();
        beforeUpdate();
        if (!ready)
        {
            return;
        }
        if (changed || forceRedraw || alwaysRefresh)
        {
            beforeComponentChange();
            recalcSizeAndPos();

            //after updating the size lets position this component in 3d space

            //if the component changed, re-calculate size and coordinates
            Vector3 mp = Map2D(rx, ry);
            transform.position = mp;

            //call the component to render
            onComponentChange();

            //when a component changed out real size and position in the rendering screen
            //extra settings for the renderer
            if (renderer != null)
            {
                renderer.material.renderQueue = 4000 + zorder;
                updateClipArea();
                clipComponent();
            }
            refresh();
        }
        changed = false;
        onUpdate();
    }    

    public EvilGuiComponent set3DPosition(Vector3 _pos)
    {
        //sets the component x and y based on a 3D position
        var pos = Map3D(_pos);
        x = Mathf.FloorToInt(pos.x);
        y = Mathf.FloorToInt(pos.y);
        refresh();
        return this;
    }

    public EvilGuiComponent setClipArea(int _xclip, int _yclip, int _wclip, int _hclip)
    {
        xclip = _xclip;
        yclip = _yclip;
        wclip = _wclip;
        hclip = _hclip;
        refresh();
        return this;
    }

    public Vector4 getClipAreaScreenSpace()
    {
        if (xclip == -1)
        {
            return new Vector4(0, 0, 1, 1);
        }
        var x = (xclip + rx) / (float)Screen.width;
        var y = (yclip + ry) / (float)Screen.height;
        var w = wclip / (float)Screen.width;
        var h = hclip / (float)Screen.height;
        return new Vector4(x, y, x + w, y + h);
    }
    public EvilGuiComponent updateClipArea()
    {
        var screenArea = new Vector4(0f, 0f, 1f, 1.01f);
        for (var comp = parentComponent; comp != null; comp = comp.parentComponent)
        {
            var _clipArea = comp.getClipAreaScreenSpace();
            screenArea = new Vector4(Mathf.Max(screenArea.x, _clipArea.x), Mathf.Max(screenArea.y, _clipArea.y),
                Mathf.Min(screenArea.z, _clipArea.z), Mathf.Min(screenArea.w, _clipArea.w));
        }
        componentClipArea = screenArea;
        return this;
    }
    protected void clipComponent()
    {
        //clip the component; send the values to both shaders
        if (renderer == null)
        {
            return;
        }
        if (renderer.material == null)
        {
            return;
        }
        renderer.material.SetFloat("_x1", componentClipArea.x);
        renderer.material.SetFloat("_y1", componentClipArea.y);
        renderer.material.SetFloat("_x2", componentClipArea.z);
        renderer.material.SetFloat("_y2", componentClipArea.w);
    }

    public virtual void onInputUpdate()
    {
    }

    public virtual void beforeUpdate()
    {
    }

    public void refresh()
    {
        //forces the component and its childs to check for realpositions and check if something changed - 
        //also re-renders
        changed = true;
        foreach (EvilGuiComponent c in childs)
        {
            c.refresh();
        }
    }
    
    public virtual void onDragStart(Vector3 coords, EvilGuiComponent cmp)
    {
        dispatchEvent("onDragStart", coords, cmp);
    }

    public virtual void onDragEnd(Vector3 coords, EvilGuiComponent cmp)
    {
        dispatchEvent("onDragEnd", coords, cmp);
    }

    public virtual void onDragMove(Vector3 coords, EvilGuiComponent cmp)
    {
        dispatchEvent("onDragMove", coords, cmp);
    }

    public virtual void unfocus(EvilGuiComponent cmp)
    {
        _onLostFocus();
        dispatchEvent("onLostFocus", Vector3.zero, cmp);
        hasfocus = false;
    }
    public virtual void focus(EvilGuiComponent cmp)
    {
        _onFocus();
        dispatchEvent("onFocus", Vector3.zero, cmp);
        hasfocus = true;
    }
    public bool focused()
    {
        return hasfocus;
    }

    public virtual void onMouseDown(Vector3 coords, EvilGuiComponent cmp)
    {
        setState(GuiState.Clicked);

        //Play the 'on mouse down sound'		
        if (skin.clickedDownSound != null)
        {
            EvilAudioManager.Self.PlaySFX("Tappino", "sfx", 1f, 0f, 0f, false);
        }
        dispatchEvent("onMouseDown", coords, cmp);
    }

    public virtual void onMouseUp(Vector3 coords, EvilGuiComponent cmp)
    {
        if (skin.clickedUpSound != null)
        {
            skin.clickedUpSound.GetComponent<AudioSource>().Play();
        }
        dispatchEvent("onMouseUp", coords, cmp);
    }

    public virtual void onMouseEnter(Vector3 coords, EvilGuiComponent cmp)
    {
        setState(GuiState.Hover);
        if (skin.hoverSound != null)
        {
            skin.hoverSound.GetComponent<AudioSource>().Play();
        }
        dispatchEvent("onMouseEnter", coords, cmp);
    }

    public virtual void onMouseExit(Vector3 coords, EvilGuiComponent cmp)
    {
        setState(GuiState.Normal);
        dispatchEvent("onMouseExit", coords, cmp);

    }
    protected virtual void _onFocus() { }

    protected virtual void _onLostFocus() { }

    public virtual void onComponentChange() { }

    public virtual void beforeComponentChange() { }

    public virtual void onUpdate() { }

    public virtual void beforePositioning() { }

    public bool inside(Vector3 coords)
    {
        //checks if the _coords is within this Gui Component area - this is used for button clicks, etc.
        if (masterComponent != null)
        {
            return masterComponent.inside(coords);
        }

        return new Rect(rx + skin.rectXoffset, ry + skin.rectYOffset, rw - skin.rectXoffset * 2, rh - skin.rectYOffset * 2).Contains(coords);
    }

    //FAST ALPHA - grandChildDifferentMaterialTransparencyFixer
    public virtual void setColor(Color _color)
    {
    }
    public virtual Color getColor()
    {
        return Color.white;
    }

    public virtual EvilGuiComponent setAlpha(float alpha)
    {
        //FAST METHOD FOR SETTING ALPHA
        //match the alpha with the parent alpha.
        if (this == null)
        {
            return this;
        }
        var actualColor = getColor();
        alphaValue = alpha;
        setColor(new Color(actualColor.r, actualColor.g, actualColor.b, alphaValue));
        foreach (EvilGuiComponent child in childs)
        {
            if (child != null)
            {
                child.setAlpha(alphaValue);
            }
        }
        return this;
    }

    public virtual EvilGuiComponent setMaterialPropertyFloat(string property, float val, bool recursive)
    {
        renderer.material.SetFloat(property, val);
        //recursively change colors of all childs
        if (recursive)
        {
            foreach (EvilGuiComponent child in childs)
            {
                child.setMaterialPropertyFloat(property, val, recursive);
            }
        }
        return this;
    }

    public Easing appear(float time)
    {
        return appear(time, 0);
    }
    public Easing appear(float time, float delay)
    {
        return Easing.easeFloat(0, 1, time, EasingType.OutCubic)
            .setDelay(delay)
            .setOnEasingProgressFloat(
            delegate(Easing es, float val)
            {
                setAlpha(val);
            });
    }

    public Easing disappear(float time)
    {
        return disappear(time, 0);
    }
    public Easing disappear(float time, float delay)
    {
        return Easing.easeFloat(1, 0, time, EasingType.OutCubic)
            .setDelay(delay)
            .setOnEasingProgressFloat(
                    delegate(Easing es, float val)
                    {
                        if (this != null)
                        {
                            setAlpha(val);
                        }
                        else
                        {
                            return;
                        }
                    });
    }
    //EACH COORD SEPARATE



    public Easing slideFrom(Vector2 fromPos, float time, EasingType type)
    {
        return slideFrom(fromPos, time, 0, type);
    }
    public Easing slideFrom(Vector2 fromPos, float time, float delay, EasingType type)
    {
        return slideInOut(fromPos, new Vector2(x, y), time, delay, type);
    }
    public Easing slideTo(Vector2 toPos, float time, EasingType type)
    {
        return slideTo(toPos, time, 0, type);
    }
    public Easing slideTo(Vector2 toPos, float time, float delay, EasingType type)
    {
        return slideInOut(new Vector2(x, y), toPos, time, delay, type);
    }

    public Easing slideInOut(Vector2 fromPos, Vector2 toPos, float time, EasingType type)
    {
        return slideInOut(fromPos, toPos, time, 0, type);
    }

    public Easing sizeFrom(Vector2 fromPos, float time, EasingType type)
    {
        return sizeFrom(fromPos, time, 0, type);
    }

    public Easing sizeFrom(Vector2 fromPos, float time, float delay, EasingType type)
    {
        return sizeInOut(fromPos, new Vector2(w, h), time, delay, type);
    }
    public Easing sizeTo(Vector2 toPos, float time, EasingType type)
    {
        return sizeTo(toPos, time, 0, type);
    }
    public Easing sizeTo(Vector2 toPos, float time, float delay, EasingType type)
    {
        return sizeInOut(new Vector2(w, h), toPos, time, delay, type);
    }

    public Easing sizeInOut(Vector2 fromPos, Vector2 toPos, float time, EasingType type)
    {
        return sizeInOut(fromPos, toPos, time, 0, type);
    }
    
    public Easing slideInOut(Vector2 fromPos, Vector2 toPos, float time, float delay, EasingType type)
    {
        return Easing.easeVector3(new Vector3(fromPos.x, fromPos.y), new Vector3(toPos.x, toPos.y), time, type)
                .setDelay(delay)
                .setOnEasingProgressVector3(
                    delegate(Easing es, Vector3 val)
                    {
                        x = val.x;
                        y = val.y;
                    });
    }
    public Easing sizeInOut(Vector2 fromPos, Vector2 toPos, float time, float delay, EasingType type)
    {
        return Easing.easeVector3(new Vector3(fromPos.x, fromPos.y), new Vector3(toPos.x, toPos.y), time, type)
                .setDelay(delay)
                .setOnEasingProgressVector3(
                    delegate(Easing es, Vector3 val)
                    {
                        w = val.x;
                        h = val.y;
                    });
    }
}
