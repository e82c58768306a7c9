/*
 * Runs the game's start-up once, in a fixed order, from Unity's Start, then advances game states
 * and dispatched messages every frame. Subclasses fill in the hooks beforeGameInit,
 * initGameStates, afterGameInit and startGame, which Start calls at set points. Each service is
 * initialized before the steps that depend on it.
 */
using UnityEngine;
using KopiLua;
using LuaInterface;

public class EvilGameManager : MonoBehaviour {
	public static Lua gameLua;
	public StateManager	gameStates;			///< the state manager
	protected static EvilGameManager _self;
	
	
	/**
	 * @brief Returns the singleton instance 
	 */
	public static EvilGameManager Self
	{
		get {
			if(_self == null) {
				// Found lazily in the scene, and stays null if no EvilGameManager exists there.
				_self = FindObjectOfType(typeof(EvilGameManager)) as EvilGameManager;
			}
			return _self;
		}
	}
	
	/**
	 * @brief called right before of all the game startup process
	 */
	public virtual void beforeGameInit()
	{
	}
	
	/**
	 * @brief called right after the game is initialized by Start()
	 */
	public virtual void afterGameInit()
	{
	}
	
	public virtual void startGame() {
	}
	
	/**
	 * @brief unity's Start()
	 */
	void Start()
	{
		beforeGameInit();
		
		EvilLogger.log("Initializing static objects");
		ResourceManager.init();
		PlayerProfileManager.init();
		EvilLogger.log("Initializing Game States Manager");
		// gameStates exists before initGameStates runs, so overrides can add states to it.
		gameStates = new StateManager();
		EvilLogger.log("Initializing log system");
		EvilLogger.logSystemInfo();
		EvilLogger.log("Creating game states");
		initGameStates();
		EvilLogger.log("Initializing Store Engine");
		InGameStoreManager.init();
		EvilLogger.log("Initializing scripting engine");
		gameLua = LuaManager.getGameLua();
		EvilLogger.log("Preloading scripts");
		// Scripts are preloaded before the catalogs load, because loadCatalog runs preloaded
		// localization scripts.
		LuaManager.preloadScripts();		
		EvilLogger.log("Loading catalogs");
		CatalogManager.init();
		CatalogManager.loadCurrentLanguageCatalog();
		
		EvilLogger.log("Initializing MessageDispatcher");
		MessageDispatcher.init();
		EvilLogger.log("Executing startup scripts");
		GameUnitFactory.init();
		LuaManager.executeGameStartupScripts();
		EvilLogger.log("Loading RPGEngine rules");
		RuleManager.loadRules();
		EvilLogger.log("Managing players profiles");
		PlayerProfileManager.Self.loadOrCreatePlayerProfile("default");

		afterGameInit();
		// startGame runs last, after every service above and after afterGameInit.
		startGame();
	}

	public virtual void initGameStates() {
	}
	
	void Update()
	{
		// gameStates and MessageDispatcher are set up in Start, which Unity runs before the first
		// Update.
		gameStates.update();
		MessageDispatcher.Self.update();

	}
	
	/**
	 * @brief logs a string
	 * 
	 * To streamline on future improvements I'm using this function,
	 * instead of calling the EvilLogger directly, to log,
	 * all other calls are nicely in place.
	 * lg is the string to be logged:
	 * @code
	 * EvilGameManager.Self.log("test");
	 * @endcode
	 */
	public void log(string lg) {
		EvilLogger.log(lg);
	}
}
