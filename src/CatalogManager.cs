/*
 * Holds translated strings in one static dictionary, read and written through the indexer of a
 * lazily made singleton. Loading a language runs preloaded Lua localization scripts. The shared
 * script runs first, then the language's own script, or the fallback language's script when the
 * language has none.
 */
using KopiLua;
using System.Collections.Generic;

/**
 * @brief manages multiple language catalogs
 */
public class CatalogManager
{
	/** @brief returns the language string indexed by _key
	 * 
	 * if the catalog doesn't contains the key the key value will
	 * be returned, this will always happen for every not-loaded language catalog
	 * 
	 */
	public	string	this[string key] {
		get {
			// A missing key returns the key itself, so untranslated text still shows. init must
			// have created _catalog before this is used.
			if(_catalog.ContainsKey(key)) {
				return _catalog[key];
			} else {
				return key;
			}
		}
		
		set {
			// Assigning an existing key replaces its value and does not throw.
			_catalog[key] = value;
		}
	}
	
	protected static		CatalogManager				_self;		///< the singleton instance
	protected static	Dictionary<string, string>		_catalog	= null;					///< the catalog dictionary ...maybe something faster could be used however for this purpose it's ok
	/** returns the singleton instance */
	public	static	CatalogManager	Self {
		get {
			if(_self == null) {
				_self = new CatalogManager();
			}
			
			return _self;
		}
	}

	public static void init() {
		if(_catalog == null) {
			_catalog = new Dictionary<string, string>();
		}
	}

	/**
	 * \brief loads the current language catalog
	 * 
	 * this function keeps into account both user selected language
	 * and/or the system language.
	 */
	public static void loadCurrentLanguageCatalog() {
		init();
		if(GameOptions.Self.useSystemLanguage ) {
			// The system language's enum name, for example English, picks the script.
			loadCatalog(UnityEngine.Application.systemLanguage.ToString());
		} else {
			loadCatalog(GameOptions.Self.gameLanguage.ToString());
		}
	}
	
	/**
	 * \brief loads a the catalog for a specific language
	 * 
	 * the shared catalog is always executed first; if no catalog
	 * exists for the language the fallback language is loaded.
	 **/
	public static void loadCatalog(string language) {
		init();
		EvilLogger.log("Loading catalogs for: "+language);		
		LuaManager.executePreloadedScript("Lua/Localization", "all");
		
		// Nothing here clears _catalog, so keys loaded for an earlier language stay until they are
		// overwritten.
		if(LuaManager.preloadedScriptExists("Lua/Localization", language)) {
			LuaManager.executePreloadedScript("Lua/Localization", language);
		} else {
			LuaManager.executePreloadedScript("Lua/Localization", GameOptions.Self.fallbackLanguage.ToString());
		}
		
	}
}
