/*
 * Keeps named stores of products. Each product is keyed by a store ID and carries a price, a count
 * and a factory ID. The manager creates stores on first request and registers a console command
 * that lists stores with their product counts. init must run first, since it creates the store
 * table.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameStoreObject
{
	public string storeID;
	public string factoryID;
	public float cost;
	public int quantity;
	
	public InGameStoreObject(string _storeID, string _factoryID, float _cost, int _quantity)
	{
		storeID = _storeID;
		factoryID = _factoryID;
		cost = _cost;
		quantity = _quantity;
	}
}

public class InGameStore{
	public Dictionary<string, InGameStoreObject> storeObjects;
	public string storeName;
	
	public InGameStore(string name)
	{
		storeObjects = new Dictionary<string, InGameStoreObject>();
		storeName = name;
	}
	
	public void addObject(string storeID, string factoryID, float cost, int quantity)
	{
		// Adding an existing ID replaces its price with the new cost and adds to its stock; for
		// example, 3 in stock plus 2 gives 5.
		if(storeObjects.ContainsKey(storeID))
		{
			storeObjects[storeID].cost = cost;
			storeObjects[storeID].quantity += quantity;
			return;	
		}
		Debug.Log("Adding Object " + storeID);
		
		InGameStoreObject obj = new InGameStoreObject(storeID, factoryID, cost, quantity);
		storeObjects[storeID] = obj;
	}

	/// <summary>
	/// Takes up to the requested amount and returns how many were taken: with 3 in stock, asking
	/// for 5 returns 3 and leaves 0. Unknown IDs return 0.
	/// </summary>
	public int getObject(string storeID, int quantity)
	{
		if(!storeObjects.ContainsKey(storeID)) return 0;
		InGameStoreObject sObj = storeObjects[storeID];
		
		int takenQuantity = Mathf.Min(sObj.quantity, quantity);
		sObj.quantity -= takenQuantity;
		return takenQuantity;
	}
}

public class InGameStoreManager{

	protected static InGameStoreManager _self;
	public static InGameStoreManager Self
	{ get
		{
			if(_self == null) _self = new InGameStoreManager();
			return _self;
	}}
	
	public static Dictionary<string, InGameStore> stores;

	public static void init()
	{
		stores = new Dictionary<string, InGameStore>();
		registerConsoleCommands();
	}
	
	public InGameStore getStore(string storeID)
	{
		// An unknown ID creates and keeps an empty store, so this never returns null.
		if(stores.ContainsKey(storeID)) return stores[storeID];
		
		InGameStore store = new InGameStore(storeID);
		stores[storeID] = store;
		return store;
	}
	
	public static void registerConsoleCommands()
	{
		Console.registerCommand("storemanager",new Console.commandDelegate(
				delegate(string command, string param)
				{
					// Any parameter other than "list" does nothing.
					if(param == "list")
					{
						Console.title("Available stores");
						foreach(KeyValuePair<string, InGameStore> p in stores)
						{
							Console.log(" Store: " + p.Value.storeName + "  Products: " + p.Value.storeObjects.Count);
						}
					}
				})
				, "Lists the available stores and products\n storemanager list");
	}
}
