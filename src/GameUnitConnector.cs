/*
 * Bridges a Unity object to its game unit. Each frame it updates the unit's stats, steps the
 * state-behaviour manager and applies any pending AI load. loadAI only records the file name and
 * sets a flag, so the graph is loaded on the next Update. Trigger contacts with other connected
 * units go to the AI manager and to an optional Lua callback named after this unit's ID.
 */
using UnityEngine;
using Spaghetti;


public class GameUnitConnector : SpaghettiMachine {
	public GameUnit gameUnit;
	public SpaghettiStateBehaviourManager spaghettiManager;
	public string aiFileName;
	public bool restartAi;
	public PGScriptProcessor myScript;
	
	public bool pickable
	{
		get{
			// True only when the Action group's Pickable value is exactly 1.
			return this["Action"]["Pickable"].valueF == 1;
		}
	}
	
	public bool operable
	{
		get{
			return this["Action"]["Operable"].valueF == 1;
		}
	}
	
	void Start()
	{
		// Child Collidatore components get this connector so their trigger events can be routed
		// here.
		Collidatore[] colls = GetComponentsInChildren<Collidatore>();
		foreach(Collidatore c in colls)
		{ c.connector = this; }
		
		myScript = new PGScriptProcessor(4);
	}

	public void loadAI(string spaghettiAIFile)
	{
		aiFileName = spaghettiAIFile;
		restartAi = true;
	}

	
	public void _loadAI()
	{
		// The flag is cleared before loading, so each loadAI call causes one load; an existing
		// manager is reset rather than replaced.
		if(!restartAi) return;
		Debug.Log("Loading ai: " + aiFileName);
		restartAi = false;
		if(spaghettiManager == null)
		{
			spaghettiManager = new SpaghettiStateBehaviourManager(gameUnit);
		} else
		{
			spaghettiManager.reset();
		}
		
		this.mMachineType = MachineType.PGAI;
		TextAsset graph = Resources.Load(GameOptions.Self.aiFilesPath + "/" + aiFileName) as TextAsset;
		LoadFromTextAsset(graph);
		
		// The graph starts at the panel type named in the options.
		FindPanelByType(GameOptions.Self.aiStartingPanelName).Activate();
	}

	// Update is called once per frame
	void Update () {
		if(gameUnit != null)
		{
			gameUnit.Update();
		}
		if(spaghettiManager != null)
		{
			spaghettiManager.update();
		}
		
		_loadAI();
	}
	
	public StatGroup this[string key]
	{
		get{ return gameUnit[key]; }
	}
	
	public void OnPanelActivated(Panel panel)
	{
		spaghettiManager.activatePanel(panel);
	}

	
	public void OnPanelDeactivated(Panel panel)
	{
		spaghettiManager.deactivatePanel(panel);
	}
	
	void OnTriggerEnterEx(Collider other)
	{
		SendMessage("OnTriggerEnter", other);
	}
	
	void OnTriggerExitEx(Collider other)
	{
		SendMessage("OnTriggerExit", other);
	}
	
	void OnTriggerEnter(Collider other)
	{
		GameUnitConnector connector = other.gameObject.GetComponent<GameUnitConnector>();
		if(connector == null) return;
		
		// For example, unit ID "door" calls the Lua function onTriggerEnter_door with this unit
		// and the other one, if that function exists.
		string callback = "onTriggerEnter_" + this.gameUnit.gameUnitID;
		if(spaghettiManager != null)
		{
			spaghettiManager.onTriggerEnter(connector.gameUnit);
		}
		
		LuaManager.executeFunctionIfExists(callback, this.gameUnit, connector.gameUnit);
	}
	
	void OnTriggerExit(Collider other)
	{
		GameUnitConnector connector = other.gameObject.GetComponent<GameUnitConnector>();
		if(connector == null) return;
		
		string callback = "onTriggerExit_" + this.gameUnit.gameUnitID;
		if(spaghettiManager != null)
		{
			spaghettiManager.onTriggerExit(connector.gameUnit);
		}
		
		LuaManager.executeFunctionIfExists(callback, this.gameUnit, connector.gameUnit);
	}
	

	public void onMessageReceived(MDMessage message)
	{
		if(spaghettiManager != null)
			spaghettiManager.onMessageReceived(message);
	}
}
