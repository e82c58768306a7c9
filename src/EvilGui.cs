using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * Main Class of the EvilGui. Acts as a Service Provider for gui skins, 
 * and as a Mediator for inter-controller gui events.
 * */
public class EvilGui : MonoBehaviour {

    /// <summary>
    /// ///////////////////////////////////////////////////////
    /// GuiSkins
    /// ///////////////////////////////////////////////////////
    /// </summary>

	public bool _________GuiSkins_________;
    // the gui state has its own dictionary
    public Dictionary<string, EvilGuiComponent> components;
    public Dictionary<string, EvilGuiComponent> scannable;
    // every component has a list of root components identified by their
    // enumeration state
    public Dictionary<string, List<EvilGuiComponent>> root;

    // for mouse wheel scrolling
    public float wheelSpeed = 0;

    // skin table

    protected Dictionary<string, EvilGuiSkin> _skins = null;

	/////////////////////////////////////////////////////////////////////
	// Fonts
	/////////////////////////////////////////////////////////////////////

	public List<EvilGuiFont>fonts;

    /// <summary>
    /// ///////////////////////////////////////////////////////
    /// Miscellaneous
    /// ///////////////////////////////////////////////////////
    /// </summary>

	public bool _________Miscellaneous_________;
	/*
	 * Distance from the camera to the fron plane of the gui
	 * */
	public float guiPlaneDistance = 5f;
    /*
     * Flag to enable/disable the evilGui input
     * */
	public bool enableInput = true;
	/* Layer in which gui components are rendered */

	public int guiLayerID;

	/*
     * gui camera
     * */

	public Camera guiCamera;
    // the current hovered component
    protected EvilGuiComponent hoverComponent = null;
    // if the mouse enters a component dragging must be assigned to it
    // despite it is still hoveredComponent or not
    protected EvilGuiComponent dragComponent = null;
    /*
     * Input state variables
     * */


    protected bool mouse0Down = false;
    protected bool mouse0Up = false;

    private bool debug = false;
    private static EvilGui class_instance;

    //accessed from from outside by calling instance() on the class to get handle on the current object
    public static EvilGui instance() {
        //if _instance is not set, Find a GameObject with the EvilGui script attached

        if (class_instance==null)
            //set the local variable for quick access the next time this object is needed
            class_instance=(EvilGui)FindObjectOfType(typeof(EvilGui));

        return class_instance;//return the private static _instance varible to the caller.
    }

    public static EvilGui Self {
        get {
            if (class_instance==null)
                instance();

            return class_instance;
        }
    }

    public EvilGuiSkin getSkin(string name) {
        if (_skins==null)
            prepareSkins();

        if (_skins.ContainsKey(name))
            return _skins[name];

        Console.debug("Skin not found: " + name);

        return null;
    }

	/////////////////////////////////////////////////////////////////////
	// Font manipulation methods
	/////////////////////////////////////////////////////////////////////

	public EvilGuiFont getFont(string name) {
		foreach(EvilGuiFont fnt in fonts) {
			if (fnt.fontName==name)
				return fnt;
		}

		return null;
	}


    public void addScannable(EvilGuiComponent _cmp) {
        if (scannable==null)
            scannable=new Dictionary<string,EvilGuiComponent>();

        scannable[_cmp.name]=_cmp;
    }

    public void removeScannable(EvilGuiComponent _cmp) {
        if (scannable==null)
            return;

        if (scannable.ContainsKey(_cmp.name))
            scannable.Remove(_cmp.name);
    }

    /**
     * adds components to the components dictionary. This function
     * is to be used by the components themselves, not by the scripters.
     * It takes care of attaching the gui object to its own root.
     * */
    public void addComponent(EvilGuiComponent comp) {
        if (components==null)
            components=new Dictionary<string,EvilGuiComponent>();

        guiLayerID=LayerMask.NameToLayer("EvilGui");
        comp.gameObject.layer=guiLayerID;
        comp.guiCamera=guiCamera;
		
		attach(comp);

        try {
            components.Add(comp.name,comp);
        } catch { Console.debug(comp.name + " already exists"); }
    }

    /**
     *  attach is used internally by the components to notify the EvilGui singleton
     *  that they belong to the current main ancestor transform in the internal hierarchy
     * */
    public void attach(EvilGuiComponent comp) {
        if (root==null)
            root=new Dictionary<string,List<EvilGuiComponent>>();

        List<EvilGuiComponent> cmplist;

        if (root.ContainsKey(comp.guiID)==false) {
            cmplist=new List<EvilGuiComponent>();
            root[comp.guiID]=cmplist;
        } else
            cmplist=root[comp.guiID];

        cmplist.Add(comp);
    }

    public void destroyGui(String guiID) {
        if (root.ContainsKey(guiID)) {
            List<EvilGuiComponent> cmplist=root[guiID];

            while(cmplist.Count!=0) {
                EvilGuiComponent cmp=cmplist[0];
                cmplist.RemoveAt(0);
                components.Remove(cmp.name);
                if (scannable!=null && scannable.ContainsKey(cmp.name))
                    scannable.Remove(cmp.name);

                GameObject.Destroy(cmp.gameObject);
            }
            root.Remove(guiID);
        }
    }

    public void destroyGuiComponent(String guiID, String name) {
        EvilGuiComponent cm=null;

        if (root.ContainsKey(guiID)) {
            List<EvilGuiComponent> cmplist=root[guiID];

            // try a name based search
            foreach(EvilGuiComponent cmp in cmplist) {
                if (cmp!=null && cmp.name==name) {
                    cm=cmp;
                }
            }

            if (cm==null)
                return;

            // recursively free components
            freeComponent(cm,cmplist);
        }
    }


    protected void freeComponent(EvilGuiComponent _cmp, List<EvilGuiComponent> cmplist) {
        foreach(EvilGuiComponent cmpi in _cmp.childs) {
            freeComponent(cmpi,cmplist);
        }
        cmplist.Remove(_cmp);

        if (_cmp!=null) {
            GameObject.Destroy(_cmp.gameObject);
            components.Remove(_cmp.name);
            if (scannable!=null && scannable.ContainsKey(_cmp.name))
                scannable.Remove(_cmp.name);
        }
    }

    public T getComponent<T>(string name) where T : EvilGuiComponent {
        return getComponent(name) as T;
    }

    public EvilGuiComponent getComponent(string name) {
        try {
            return components[name];
        } catch {
            Console.debug("EvilGuiComponent(EvilGui.getComponent) " + name + " not found");
            return null;
        }
    }
	
	public void prepareSkins() {
        _skins=new Dictionary<string,EvilGuiSkin>();

        Transform skins=this.transform.FindChild("Skins");
        for (int i=0;i<skins.GetChildCount();i++) {
            EvilGuiSkin skin=skins.GetChild(i).gameObject.GetComponent<EvilGuiSkin>();
            skin.skinName=skin.name;
            _skins[skin.skinName]=skin;
            if (debug)
                Debug.Log("Skin: " + skin.name + " added");
        }
	}

    void Awake() {
		guiCamera.clearFlags=CameraClearFlags.Depth;
        guiLayerID=LayerMask.NameToLayer("EvilGui");

        if (guiLayerID<0)
            Console.error("Error! EvilGui needs a layer named EvilGui to work proerly!");
    }

    void Update() {
        if (enableInput==false)
            return;

        Single scrollDelta;

        scrollDelta=Input.GetAxis("Wheel");

        EvilGuiComponent curr=moveScan(Input.mousePosition);

        if (scrollDelta!=0 && curr!=null && curr.gatherMoves==true) {
            curr.onDragMove(new Vector3(0,scrollDelta*wheelSpeed,0),curr);
        }

        if (GesturesTracker.gestureAvailable() == false)
        {
            return;
        }

        GestureSample gs = GesturesTracker.getGesture();

        EvilGuiComponent hcmp = clickScan(gs.Position);
        EvilGuiComponent dcmp = moveScan(gs.Position);

        if (hoverComponent!=hcmp) {
            if (hoverComponent!=null) {
                hoverComponent.onMouseExit(gs.Position, hoverComponent);
            }
            if (hcmp!=null) {
                hcmp.onMouseEnter(gs.Position,hcmp);
            }
            hoverComponent=hcmp;
        }

        // mouse down
        if (gs.GestureType == GestureType.Begin) {
            if (hoverComponent && hoverComponent.gatherClicks==true) {
                hoverComponent.onMouseDown(gs.Position,hoverComponent);
                if (hoverComponent.focused()==false) {
                    hoverComponent.focus(hoverComponent);
                    foreach(KeyValuePair<string,EvilGuiComponent> kvp in components) {
                        if (kvp.Value!=null && kvp.Value.name!=hoverComponent.name && kvp.Value.focused()==true)
                            kvp.Value.unfocus(kvp.Value);
                    }
                }
            }

            if (dcmp!=null && dcmp.gatherMoves==true && dragComponent==null) {
                dragComponent=dcmp;
            }
        }

        if (gs.GestureType == GestureType.FreeDrag)  {
            if (dragComponent!=null && dragComponent!=null && dragComponent.gatherMoves==true)
                dragComponent.onDragMove(new Vector3 (gs.Delta.x,gs.Delta.y,0), dragComponent);
        }

        // mouse up
        if (gs.GestureType == GestureType.Tap) {
            if (hoverComponent && hoverComponent.gatherClicks==true)
                hoverComponent.onMouseUp(gs.Position,hoverComponent);
        }

        if (gs.GestureType == GestureType.DragComplete) {
            if (dragComponent!=null && dragComponent.gatherMoves==true)
                dragComponent.onDragEnd(new Vector3(gs.Delta.x,gs.Delta.y,0), dragComponent);
            dragComponent=null;
        }

        mouse0Down=false;
        mouse0Up=false;
    }

    private EvilGuiComponent clickScan(Vector3 _mouseCoords) {

        if (components==null || scannable==null)
            return null;

        EvilGuiComponent cmp=null;
        int layer=-1000;

        foreach (KeyValuePair<string,EvilGuiComponent> kvp in scannable) {
            if (kvp.Value.clippedOut==false && kvp.Value.ready==true && kvp.Value.gatherClicks==true && kvp.Value.inside(_mouseCoords)==true && kvp.Value.zorder > layer) {
                layer=kvp.Value.zorder;
                cmp=kvp.Value;
            }
        }
        return cmp;
    }

    private EvilGuiComponent moveScan(Vector3 _mouseCoords) {

        if (components==null || scannable==null)
            return null;

        EvilGuiComponent cmp=null;
        int layer=-1000;

        foreach (KeyValuePair<string,EvilGuiComponent> kvp in scannable) {
            if (kvp.Value.ready==true && kvp.Value.gatherMoves==true && kvp.Value.inside(_mouseCoords)==true && kvp.Value.zorder > layer) {
                layer=kvp.Value.zorder;
                cmp=kvp.Value;
            }
        }
        return cmp;
    }

    /*
     *  checkClickableAtCoords allows components to check wheter there is a clickable underneath them at certain positions
     *  this is useful for clickable drag and resize bars which need to check whether some widget has been clicked instead
     *  of the bar shown at the right depth order of the pannel.
     * */
    public bool checkClickableAtCoords(Vector3 _coords) {
        return clickScan(_coords)!=null;
    }
}
