/*
 * Manages one shared Lua interpreter. getGameLua creates it lazily and initGameLua publishes game
 * singletons as globals and registers a "lua" console command. Scripts run either straight from a
 * Resources folder or from the cache that preloadScripts builds, keyed by folder and script name.
 * Lua errors are caught and printError logs the interpreter stack, so a failing script never stops
 * its caller. The execute methods use _gameLua directly, so getGameLua must run first, and the
 * preloaded-script methods need preloadScripts to have filled the cache.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// This class manages creation and access to lua interpreters
/// </summary>
public class LuaManager {
	
	
	/** Singleton */
	protected static LuaManager _self;
	
	/** Game interpreter instance */
	protected static Lua _gameLua;
	
	/// <summary>
	/// Maps a folder path to script names and then to their TextAssets.
	/// </summary>
	protected static Dictionary<string, Dictionary<string, TextAsset>> preloadedScripts;
	
	//--------------------------------------------------------------------------
	public static Lua getGameLua() {
		// The interpreter and its globals are set up only once; later calls return the same
		// instance.
		if(_gameLua == null) {
			_gameLua = new Lua();
			initGameLua(_gameLua);
		}
		return _gameLua;
	}	

	//--------------------------------------------------------------------------
	/// <summary>
	/// Executes all initial scripts, use this to init function pointers.
	/// </summary>
	public static void executeGameStartupScripts() {
		executeScriptFolder(GameOptions.Self.gameStartupScriptsFolder);
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// Executes all initial RPG scripts, use this to init function pointers.
	/// </summary>
	public static void executeRPGStartupScripts() {
		executeScriptFolder(GameOptions.Self.rpgStartupScriptsFolder);
	}

	//--------------------------------------------------------------------------
	public static void executeScriptFolder(String path) {
		// Every TextAsset under the folder runs in the order Resources.LoadAll returns them.
		UnityEngine.Object[] res = Resources.LoadAll(path, typeof(TextAsset));
		if(res != null) {
			
			foreach (UnityEngine.Object element in res) {
				TextAsset t = element as TextAsset; 
				EvilLogger.log("Luamanager: Executing " + t.name + " script");
				// A Lua error in one script is logged and the loop goes on with the next script.
				try {
					_gameLua.DoString(t.text);
				}
				catch(KopiLua.Lua.LuaException) {
					printError(path + "/" + t.name);
				}
			}
		}
	}	

	//--------------------------------------------------------------------------
	public static bool preloadedScriptExists(string path, string name) {
		// The folder key is checked before the name lookup, because indexing a missing folder
		// would throw.
		if(!preloadedScripts.ContainsKey(path)) 
			return false;
		if(!preloadedScripts[path].ContainsKey(name)) return false;
		return true;
	}
	//--------------------------------------------------------------------------	
	public static void executePreloadedScript(string path, string name) {
		// A missing folder or script is logged as an error and nothing runs; the method does not
		// throw.
		if(!preloadedScripts.ContainsKey(path)) {
			EvilLogger.log("Unable to find script path: " + path, LogMode.error);
			return;
		}
			
		if(!preloadedScripts[path].ContainsKey(name)) {
			EvilLogger.log("Unable to find script: " + path + "/" + name, LogMode.error);
			return;
		}
		
		try {
			_gameLua.DoString(preloadedScripts[path][name].text);
		}
		catch(KopiLua.Lua.LuaException) {
			printError(path + "/" + name);
		}		
		
	}

	//--------------------------------------------------------------------------	
	public static void printError(string filename) {
		string errorString = "Lua error in file " + filename + "\n";
		// The message gathers every stack slot whose value.p is non-null, one per line, after the
		// file name.
		foreach(KopiLua.Lua.lua_TValue tVal in _gameLua.luaState.stack) {
			if((tVal.value != null) && (tVal.value.p != null))
				errorString += tVal.value.p + "\n";
		}
		EvilLogger.log(errorString, LogMode.error);		
	}

	//--------------------------------------------------------------------------	
	/// <summary>
	/// Load all scripts in tha specified paths in memory.
	/// </summary>
	public static void preloadScripts() {
		// The dictionary is rebuilt on each call, so calling again drops scripts cached earlier.
		preloadedScripts = new Dictionary<string, Dictionary<string, TextAsset>>();
		foreach(string scriptPath in GameOptions.Self.scriptsFolersToPreload) {
			UnityEngine.Object[] res = Resources.LoadAll(scriptPath, typeof(TextAsset));
			if(res == null) continue;
			foreach (UnityEngine.Object element in res) {
				TextAsset t = element as TextAsset; 
				// A folder gets an entry only once it yields an asset, so an empty folder leaves
				// no key and preloadedScriptExists reports false for it.
				if(!preloadedScripts.ContainsKey(scriptPath)) {
					preloadedScripts[scriptPath] = new Dictionary<string, TextAsset>();
				}
				// A second asset with the same name in a folder replaces the first.
				preloadedScripts[scriptPath][t.name] = t;
				EvilLogger.log("Preloading script: " + scriptPath + "/" + t.name);
			}
		}
	}

	//--------------------------------------------------------------------------	
	public static object[] executeFunctionIfExists(string fullpath, params object[] args ) {
		// A missing function, a thrown exception and a function with no results all come back as
		// an empty array. For example, Perk.loadPerk calls "createPerk_" plus its type and carries
		// on with default stats when the script defines no such function.
		try {
			LuaFunction luaFunc = _gameLua.GetFunction(fullpath);
			if(luaFunc == null) {
				return new object[0];
			}
			return luaFunc.Call(args);
		}
		catch(Exception e) {
			EvilLogger.log("Lua Exception in function: " + fullpath + "\n" + e.Message, LogMode.error);
			return new object[0];
		}
	}

	//--------------------------------------------------------------------------	
	public static void initGameLua(Lua interpreter) {
		// These globals give scripts direct access to the live manager singletons.
		interpreter["GameManager"] = EvilGameManager.Self;
		interpreter["EvilLogger"] = EvilLogger.Self;
		interpreter["StateManager"] = EvilGameManager.Self.gameStates;
		interpreter["c"]= CatalogManager.Self;
		interpreter["PerkFactory"] = PerkFactory.Self;
		interpreter["ResourceManager"] = ResourceManager.Self;
		interpreter["GameUnitFactory"] = GameUnitFactory.Self;
		interpreter["StoreManager"] = InGameStoreManager.Self;
		interpreter["PlayerProfileManager"] = PlayerProfileManager.Self;
		interpreter["Game"] = GamePlayManager.Self;

		// The command's parameter string is executed as Lua code, and errors are reported under
		// the name "Commandline".
		Console.registerCommand("lua", delegate(string command, string param) {
			try {
				_gameLua.DoString(param);
			}
			catch(KopiLua.Lua.LuaException) {
				printError("Commandline");
			}
		},
		"Executes a lua string");	
	}
}
