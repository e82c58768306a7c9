/*
 * Keeps unit blueprints by ID and builds live units from them. init must run before any other
 * static call, since it creates the blueprint table. Spawning clones a blueprint onto a new or
 * given object, registers it for messages, tags it with its ID and runs the Lua onSpawn_ callback.
 * freeGameUnit undoes the registration and releases the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUnitFactory{

	protected static GameUnitFactory _self;
	public static GameUnitFactory Self
	{
		get{
			if(_self == null)
				_self = new GameUnitFactory();
			return _self;
		}
	}

	protected static Dictionary<string, GameUnit> gameUnitBlueprints;
	
	public static void init()
	{
		gameUnitBlueprints = new Dictionary<string, GameUnit>();
	}
	
	public void addGameUnit(string id, string prefabName, string rpgType, string AIGraph="")
	{
		GameUnit gu = new GameUnit(id, prefabName, rpgType);
		// A repeated ID replaces the earlier blueprint.
		gameUnitBlueprints[id] = gu;
	}
	
	/// <summary>
	/// Each call builds fresh stats from the blueprint's stats name; an unknown ID logs an error
	/// and returns null.
	/// </summary>
	public static RPGUnit getRPGUnit(string id)
	{
		if(!gameUnitBlueprints.ContainsKey(id))
		{
			EvilLogger.log("GameUnitFactory, getRPGUnit: " + id + " gameUnit not found", LogMode.error);
			return null;
		}
		
		GameUnit gu = gameUnitBlueprints[id];
		RPGUnit r = new RPGUnit();
		r.init(gu.rpgUnitName);
		return r;
	}
	
	public static GameUnit getEmptyGameUnit(string id)
	{
		if(!gameUnitBlueprints.ContainsKey(id))
		{
			EvilLogger.log("GameUnitFactory, getEmptyGameUnit: " + id + " gameUnit not found", LogMode.error);
			return null;
		}
		
		GameUnit gu = gameUnitBlueprints[id];
		return gu.cloneEmpty();
	}
	
	public static GameUnit _instantiateGameUnit(GameObject prefab, string id, Vector3 pos, Quaternion rot)
	{
		if(!gameUnitBlueprints.ContainsKey(id))
		{
			EvilLogger.log("GameUnitFactory, createGameUnit: " + id + " gameUnit not found", LogMode.error);
			return null;
		}
		
		GameUnit gu = gameUnitBlueprints[id];
		GameUnit instance = gu.cloneAndFill(prefab);
		// A passed-in object keeps its own transform; only newly loaded objects get pos and rot.
		if(prefab == null)
		{
			instance.gameObject.transform.position = pos;
			instance.gameObject.transform.rotation = rot;
		}
		
		// Registration and tagging come before the onSpawn_ callback, so the unit can already be
		// reached by messages when that callback runs.
		MessageDispatcher.registerReceiver(instance);
		instance.tag(instance.gameUnitID);
		LuaManager.executeFunctionIfExists("onSpawn_" + instance.gameUnitID, instance);
		
		return instance;
	}
	
	public static GameUnit instantiateGameUnit(string id, Vector3 pos, Quaternion rot)
	{
		return _instantiateGameUnit(null, id, pos, rot);
	}

	
	public static void freeGameUnit(GameUnit gu)
	{
		MessageDispatcher.unregisterReceiver(gu);
		
		ResourceManager.freeGameObject(gu.gameObject);
		
		MonoBehaviour.Destroy(gu.gameObject.GetComponent<GameUnitConnector>());
		gu.rpgUnit = null;
	}
}
