using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlayManager : MonoBehaviour
{
    // the player instance
    public static GameUnit player = null;
    [HideInInspector]
    public static bool active = false; // ( set true to start running the game )
    [HideInInspector]
    public static bool gamePaused = false;

    // buttons container for the on screen actions
    public static EvilGuiContainer buttonContainer = null;
    public static StateManager inGameManager = null;

    protected static GamePlayManager _self;

    public static GamePlayManager Self
    {
        get 
		{
            if (_self == null)
			{
				_self = FindObjectOfType(typeof(GamePlayManager)) as GamePlayManager;
			}
            return _self;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // game state updates
        if (inGameManager != null)
            inGameManager.update();

        if (gamePaused || !active)
            return;
    }

    /** @brief Call this function to initilaize a game
    */ 
    public static void initGame()
    {
		active = false;
		
		LuaManager.executeFunctionIfExists("SetupGameWorld");

		buttonContainer = EvilGuiContainer.create("EditorGui.Buttons", 0f, 0f, 0.025f, 1f);
        buttonContainer.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        buttonContainer.setLayout(EvilGuiContainer.ContainerLayout.VerticalStacked, EvilGuiComponent.Align.Top);
    }

    public static void tearDownGame()
    {
        active = false;
    }

    public static void playerDead()
    {
        destroyInGameGui();

        // change state ( the ingame statemanager will handle it );
        inGameManager.changeToState("GameShutDown");
    }
	
	public static void initializeGamePlay()
	{
        inGameManager = new StateManager();
        initGame();
	}
	
    public static void createInGameGui()
    {
        CatalogManager cm = CatalogManager.Self;
    }

    public static void destroyInGameGui()
    {
		EvilGui.Self.destroyGui("GAME");
    }

    // spawns a simple unit without idle (rx, ry, rz = rotation)
    public GameObject spawnSimpleUnit(string name, float x, float z, float y, float rx, float ry, float rz)
    {
        // put the object on the terrain
        float h = TheTerrain2.Self.GetTerrainHeightAtWorldPoint(x, z);

		// load prefab and instantiate it
		return ResourceManager.loadAndInstantiateGameObject(name, new Vector3(x, h+y, z), Quaternion.Euler(rx, ry, rz));
    }

    // spawns an animated unit with walk animations
    public GameUnit spawnGameUnit(string name, float x, float z, float y, float rx, float ry, float rz)
    {
        // put the object on the terrain
        float h = TheTerrain2.Self.GetTerrainHeightAtWorldPoint(x, z);
		
		// load prefab and instantiate it
		return GameUnitFactory.instantiateGameUnit(name, new Vector3(x, h + y, z), Quaternion.Euler(rx, ry, rz));
    }

	// Spawns a Game Unit at a given offset to the player unit centeral pivot
	public GameUnit spawnGameUnitPlayerRelative(string name, float x, float y, float z)
    {
        Debug.Log("Spawning: " + name + " Player Relative");

        Vector3 pos = player.gameObject.transform.position + (player.gameObject.transform.rotation * new Vector3(x, 0.0f, z));
        float h = TheTerrain2.Self.GetTerrainHeightAtWorldPoint(pos.x, pos.z);

		return GameUnitFactory.instantiateGameUnit(name, new Vector3(pos.x, h + y, pos.z), Quaternion.identity);
    }

    public void loadScene(string name, string masterObject, float x, float y, float z)
    {
        StartCoroutine(_loadSceneAsync(name, masterObject, new Vector3(x, y, z)));
    }

    public IEnumerator _loadSceneAsync(string name, string masterObject, Vector3 pos)
    {
        AsyncOperation async = Application.LoadLevelAdditiveAsync(name);
        // this will resume when the scene is Loaded
        yield return async;

        GameObject myObj = GameObject.Find(masterObject);

        if (myObj != null)
        {
            myObj.transform.position = pos;
        }
    }

    public void _loadSceneSync(string name, string masterObject, Vector3 pos)
    {
        Application.LoadLevelAdditive(name);

        GameObject myObj = GameObject.Find(masterObject);

        if (myObj != null)
        {
            myObj.transform.position = pos;
        }
    }


    public void addShortcutButton(string function, string icon)
    {
        EvilGuiImage btn = EvilGuiImage.create("EditorGui.btn_" + function, ResourceManager.loadTexture(icon), 0f, 0f, 1f, -1f, buttonContainer);
        btn.setCoordsType(EvilGuiComponent.CoordsType.Relative);
        btn.tagString = function;
        btn.registerDelegate("onMouseDown", new EvilGuiComponent.EvilGuiEvent(executeLuaFunction));


        buttonContainer.setLayout(EvilGuiContainer.ContainerLayout.VerticalStacked, EvilGuiComponent.Align.Top);
    }

    public void executeLuaFunction(Vector3 coord, EvilGuiComponent sender)
    {
		LuaManager.executeFunctionIfExists(sender.tagString);
    }


}// end of class

// EOF
