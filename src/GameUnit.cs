/*
 * Holds a unit's blueprint identity (unit ID, prefab name, stats name) and, once cloned, its live
 * game object and connector. Blueprints stay with the factory. cloneAndFill makes an instance with
 * fresh stats, a game object and an attached GameUnitConnector. cloneEmpty makes only the stats.
 * Messages and per-frame updates pass from the unit to its connector and stats.
 */
using UnityEngine;
using System.Xml.Serialization;

public class GameUnit : IMessageReceiver{
	public string gameUnitID;
	public string prefabName;
	public string rpgUnitName;
	public RPGUnit rpgUnit;
	
	/// <summary>
	/// Runtime scene links are kept out of XML serialization.
	/// </summary>
	[XmlIgnoreAttribute]
	public GameObject gameObject;
	
	[XmlIgnoreAttribute]
	public GameUnitConnector connector;

	protected int communicationID;
	
	
	public GameUnit(){}
	
	public GameUnit(string unitID, string prefab, string rpg)
	{
		gameUnitID = unitID;
		prefabName = prefab;
		rpgUnitName = rpg;
	}
	
	public void setID(int id){ communicationID = id; }
	public int getID(){ return communicationID; }
	public void onMessageReceived(MDMessage message)
	{
		if(connector != null) connector.onMessageReceived(message);
	}
		
	public GameUnit cloneAndFill(GameObject obj = null)
	{
		GameUnit gameUnit = new GameUnit(gameUnitID, prefabName, rpgUnitName);
		gameUnit.rpgUnit = new RPGUnit();
		gameUnit.rpgUnit.init(rpgUnitName);
		if(obj == null)
		{
			// With no object given, the prefab is loaded from the units path and its
			// GameUnitAutoInit is destroyed, so the object is bound only to this clone.
			gameUnit.gameObject = ResourceManager.loadAndInstantiateGameObject(GameOptions.Self.gameUnitsPath + prefabName);
			GameUnitAutoInit init = gameUnit.gameObject.GetComponent<GameUnitAutoInit>();
			if(init != null)
			{
				MonoBehaviour.DestroyImmediate(init);
			}
		} else
		{
			gameUnit.gameObject = obj;
		}
		// The connector's back-reference lets the object reach this unit for stats, updates and
		// trigger callbacks.
		gameUnit.connector = gameUnit.gameObject.AddComponent<GameUnitConnector>();
		gameUnit.connector.gameUnit = gameUnit;
		return gameUnit;
	}
	
	public GameUnit cloneEmpty()
	{
		GameUnit gameUnit = new GameUnit(gameUnitID, prefabName, rpgUnitName);
		gameUnit.rpgUnit = new RPGUnit();
		gameUnit.rpgUnit.init(rpgUnitName);
		return gameUnit;
	}
	
	public void Update()
	{
		if(rpgUnit != null) rpgUnit.Update();
	}
	
	/// <summary>
	/// Logs an error and returns null when no stats are attached, as on a blueprint never cloned.
	/// </summary>
	public StatGroup this[string key]
	{
		get{
			if(rpgUnit == null)
			{
				EvilLogger.log("No RPGUnit attached, check it! (game unit: " + gameUnitID + " )", LogMode.error);
				return null;
			}
			return rpgUnit.objectStats[key];
		}
	}
	
	public void tag(string tag)
	{
		MessageDispatcher.tagReceiver(this, tag);
	}
	
	public void untag(string tag)
	{
		MessageDispatcher.untagReceiver(this, tag);
	}
	
	public void setSpaghettiAI(string ainame)
	{
		if(connector != null)
		{
			Debug.Log("Loading AI!");
			connector.loadAI(ainame);
		}else { Debug.Log("No connector found"); }
	}
}
