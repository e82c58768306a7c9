/*
 * Pools instantiated prefabs per resource name and caches textures and prefab blueprints loaded
 * from Resources. loadAndInstantiateGameObject takes the first object from the name's free list
 * and grows that list when it is empty. It then moves the object to the used list and sends it
 * OnObjectActivated. freeGameObject reverses this and sends OnObjectDeactivated.
 * PooledObjectController.poolID carries the name that links an object to its lists, and init must
 * run before the pool methods because the dictionaries stay null until then.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// This class implements an object pooler: an element that is in charge of
/// assigning game objects, minimizing garbage collection and instantiation.
/// </summary>
public class ResourceManager  {
	
	/** Cached loaded textures */
	public static Dictionary<string, Texture2D> pooledTextures;
	
	/** Cached game objects */
	public static Dictionary<string, GameObject> gameObjectsBlueprints;

	/** The pool to hold all the game objects created */	
	public static Dictionary<string, List<PooledObjectController>> usedGameObjectPool;

	/** the pool of available free items */
	public static Dictionary<string, List<PooledObjectController>> freeGameObjectPool;
		
	/** the pool incrments asociated to a key */
	public static Dictionary<string, int> poolIncrements;

	/** Singleton */
	protected static ResourceManager _self;

	//--------------------------------------------------------------------------
	public ResourceManager() {
		
	}
	//--------------------------------------------------------------------------
	public static ResourceManager Self {
		get {
			if(_self == null) {
				_self = new ResourceManager();
			}
			return _self;
		}
	}
	//--------------------------------------------------------------------------
	public static void init() {
		// Each dictionary is created only when null, so calling init again keeps existing pools
		// but registers the console command again.
		if(pooledTextures == null) {
			pooledTextures = new Dictionary<string, Texture2D>();
		}
		if(gameObjectsBlueprints == null) {
			gameObjectsBlueprints = new Dictionary<string, GameObject>();				
		}
		if(usedGameObjectPool == null) {
			usedGameObjectPool  = new Dictionary<string, List<PooledObjectController>>();		
		}		
		if(freeGameObjectPool == null) {
			freeGameObjectPool  = new Dictionary<string, List<PooledObjectController>>();		
		}
		if(poolIncrements == null) {
			poolIncrements  = new Dictionary<string, int>();				
		}
		registerConsoleCommands();
	}
	//--------------------------------------------------------------------------
	public static Texture2D loadTexture(string name) {
		// The result of Resources.Load is cached even when it is null, so a missing texture is not
		// looked up again.
		if(!pooledTextures.ContainsKey(name)) {
			pooledTextures[name] = Resources.Load(name, typeof(Texture2D)) as Texture2D;
		}
		return pooledTextures[name];
	}
	//--------------------------------------------------------------------------
	public static void createGameObjectPool(string name, 
		int startingPool, int poolIncrement) {
		if(poolIncrements == null) {
			poolIncrements  = new Dictionary<string, int>();				
		}
		// A second call replaces the increment and adds startingPool more objects to the existing
		// free list.
		poolIncrements[name] = poolIncrement;
		populateFreeGameObjectPool(name, startingPool);
	}
	//--------------------------------------------------------------------------
	public static void populateFreeGameObjectPool(string name, int numObjects) {		
		// The list is created even when numObjects is 0, so later lookups by this name do not
		// throw.
		if(!freeGameObjectPool.ContainsKey(name) ) {
			freeGameObjectPool[name] = new List<PooledObjectController>();	
		} 
		
		for(int i = 0; i < numObjects; i++) {			
			PooledObjectController obj = createNewPoolableGameObject(name);
			// Each new object is sent OnObjectDeactivated here, so its deactivated counter starts
			// at 1.
			addToFreeGameObjectPool(obj);
		}
	}
	//--------------------------------------------------------------------------
	public static GameObject loadGameObject(string name) {
		if(!gameObjectsBlueprints.ContainsKey(name)) {
			gameObjectsBlueprints[name] = Resources.Load(name, typeof(GameObject)) as GameObject;
		}		
		return gameObjectsBlueprints[name];
	}
	//--------------------------------------------------------------------------
	public static GameObject loadAndDestroyNonPooled(string name, Vector3 pos, 
		Quaternion rot, float duration) {
		// This bypasses the pool entirely: Unity destroys the copy after duration seconds.
		GameObject go = Object.Instantiate(
			loadGameObject(name), pos, rot) as GameObject;	
		Object.Destroy(go, duration);
		return go;		
		
	}
	//--------------------------------------------------------------------------
	public static GameObject loadAndInstantiateGameObject(string name) {
		return loadAndInstantiateGameObject(name, Vector3.zero, Quaternion.identity);
	}
	//--------------------------------------------------------------------------
	public static GameObject loadAndInstantiateGameObject(string name, Vector3 pos, Quaternion rot) {
		// A name never set up with createGameObjectPool gets a pool on first use with the default
		// size and increment, each raised to at least 1. For example, a defaultPoolerSize of 0
		// still creates one object.
		if(!poolIncrements.ContainsKey(name)) {
			populateFreeGameObjectPool(name, Mathf.Max( GameOptions.Self.defaultPoolerSize, 1));
			poolIncrements[name] = Mathf.Max(GameOptions.Self.defaultPoolerIncrement, 1);
		}
		if(freeGameObjectPool[name].Count == 0) {
			// When the free list is empty it grows by the increment. For example, with an
			// increment of 5, five new objects are created and one is handed out.
			populateFreeGameObjectPool(name, poolIncrements[name]);
		}
		PooledObjectController pooledObject = freeGameObjectPool[name][0];
		freeGameObjectPool[name].RemoveAt(0);
		
		// The transform is set before OnObjectActivated is sent, so receivers already see the new
		// position and rotation.
		pooledObject.transform.position = pos;
		pooledObject.transform.rotation = rot;

		addToUsedGameObjectPool(pooledObject);
		return pooledObject.gameObject;
	}
	//--------------------------------------------------------------------------
	public static void freeGameObject(GameObject pooledObject) {
		// An object that did not come from the pool has no controller, so it is logged and
		// ignored.
		PooledObjectController p = pooledObject.GetComponent<PooledObjectController>();
		if(p == null) {
			EvilLogger.log("ResourceManager, freeGameObject: unable to find PooledObjectController for object: " + pooledObject.name,
				LogMode.error);
			return;
		}
		if(!usedGameObjectPool.ContainsKey(p.poolID)) {
			EvilLogger.log("ResourceManager, freeGameObject key " + p.poolID +
					" not present in pooler!", LogMode.warning);
			return;
		}
			
		// An object that is not in the used list, for example one freed twice, is reported and not
		// added to the free list a second time.
		if(!usedGameObjectPool[p.poolID].Remove(p)) {
			EvilLogger.log("ResourceManager, freeGameObject Object " + p.poolID + 
				" not present in pooler!", LogMode.warning);
			return;
		}
		
		addToFreeGameObjectPool(p);	
	}
	//--------------------------------------------------------------------------
	public static void addToFreeGameObjectPool(PooledObjectController objectToAdd) {
		if(!freeGameObjectPool.ContainsKey(objectToAdd.poolID)) {
			freeGameObjectPool[objectToAdd.poolID] = new List<PooledObjectController>();
		}
		freeGameObjectPool[objectToAdd.poolID].Add(objectToAdd);
		// DontRequireReceiver avoids an error when no component handles the message. Every
		// MonoBehaviour on the object receives it.
		objectToAdd.SendMessage("OnObjectDeactivated", SendMessageOptions.DontRequireReceiver);
	}
	//--------------------------------------------------------------------------
	public static void addToUsedGameObjectPool(PooledObjectController objectToAdd) {
		if(!usedGameObjectPool.ContainsKey(objectToAdd.poolID)) {
			usedGameObjectPool[objectToAdd.poolID] = new List<PooledObjectController>();
		}
		usedGameObjectPool[objectToAdd.poolID].Add(objectToAdd);

		// PoolerRecycler starts its lifetime timer on this message.
		objectToAdd.SendMessage("OnObjectActivated", SendMessageOptions.DontRequireReceiver);
	}
	//--------------------------------------------------------------------------
	public static PooledObjectController createNewPoolableGameObject(string name) {
		GameObject go =  Object.Instantiate(loadGameObject(name)) as GameObject;
		// poolID is set to the resource name, so later frees find the right lists.
		PooledObjectController po = go.AddComponent<PooledObjectController>();
		po.poolID = name;
		return po;
	}

	//--------------------------------------------------------------------------
	public static void registerConsoleCommands() {
		Console.registerCommand("poolermanager", poolerCommandDelegate, "displays object pooler info");
	}
	//--------------------------------------------------------------------------
	public static void poolerCommandDelegate(string cmd, string par) {
		
		Console.title("PoolerManager");
		
		// Only the "list" parameter prints anything beyond the title.
		if(par == "list") {
			Console.log(string.Format("{0,-70}{1,8}{2,8}{3,8}",
				"Object", "Used", "Free", "Size"	
			));			
			foreach(KeyValuePair<string, List<PooledObjectController>> entry in usedGameObjectPool) {
				// The free list exists for every name in the used pool, because objects are always
				// created into the free list first. Size adds the two counts; for example, 3 used
				// and 2 free gives 5.
				Console.log(string.Format("{0,-70}{1,8}{2,8}{3,8}",
					entry.Key, entry.Value.Count, freeGameObjectPool[entry.Key].Count,
					entry.Value.Count + freeGameObjectPool[entry.Key].Count
				));
			}
		}
	}

}
