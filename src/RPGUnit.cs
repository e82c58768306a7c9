using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class represents an rpg unit, humanoid (w/weapons etc), unit, item etc.
/// </summary>
public class RPGUnit {
	
	/** base unit stats */
	public StatsContainer objectStats;
	
	/** Unit stats w/bonuses from perks */
	public StatsContainer computedStats;
	
	/** Flag to mark an object as pickable */
	public bool pickable;
	
	/** inventory */
	public Inventory inventory;


	/** Holds all permanent perks */
	public List<Perk> permanentPerks;
	/** Holds all temporal perks */
	public List<Perk> timedPerks;
	/** should we recalculate the perks? */
	public bool recalcPerks;
	/** pause stats updates */
	public bool paused;
	/** Unique unit id. Look, ma, no static! */
	public string unitID;
	/** object type, the generic idea of what this object is */
	public string objectType;


	//--------------------------------------------------------------------------
	public RPGUnit() {
		
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// Init the unit from a type (name of the lua specification script)
	/// </summary>	
	public void init(string _objectType) {
		unitID = "Unit_" + 
					UnityEngine.Random.Range(100000000, 999999999);
		objectType = _objectType;
		objectStats = new StatsContainer();
		computedStats = new StatsContainer();
		permanentPerks = new List<Perk>();
		timedPerks = new List<Perk>();
		inventory = new Inventory();
		
		loadStatsFor(objectType);

		calcPerks();
	}


	//--------------------------------------------------------------------------
	/// <summary>
	/// Loads the stats from a script file.
	/// </summary>
	public void loadStatsFor(string _objectType) {

		LuaManager.executeFunctionIfExists("createStats_" + objectType, this, objectStats);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// Adds a perk by it's name specified in the script files. 
	/// </summary>
	public void addPerk(string perkName) {
		Perk prk = PerkFactory.Self.getPerk(perkName);
		switch(prk.mode) {
		case perkMode.oneShot:
			break;
		case perkMode.permanent:
			permanentPerks.Add(prk);
			break;
		case perkMode.timed:
			timedPerks.Add(prk);
			Easing.easeFloat(0.0f, 1.0f, prk.perkDuration, EasingType.Linear, 
				unitID).setOnEasingComplete(delegate {
				removePerk(prk);					
			});
			break;
		}

		prk.onPerkAttached(this);
		prk.doPerk(this);
		
		calcPerks();
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Removes a perk form the unit.
	/// </summary>
	public void removePerk(Perk prk) {
		switch(prk.mode) {
		case perkMode.oneShot:
			break;
		case perkMode.permanent:
			permanentPerks.Remove(prk);
			break;
		case perkMode.timed:
			timedPerks.Remove(prk);
			break;
		}
		
		prk.onPerkRemoved(this);
		calcPerks();
	}

	//--------------------------------------------------------------------------
	public void calcPerks() {
		recalcPerks = true;
	}

	//--------------------------------------------------------------------------
	public void calculateStats() {

	}

	//--------------------------------------------------------------------------
	public void Update() {
		if(recalcPerks && !paused) {
			calculateStats();
			recalcPerks = false;
		}
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Pause stats from updating.
	/// </summary>
	public void pause() {
		paused = true;
	}
	//--------------------------------------------------------------------------
	public void reset() {
	}
	//--------------------------------------------------------------------------
	public void tearDown() {
		
		EasingManager.removeEasingGroup(unitID);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// Resumes stats updates.
	/// </summary>
	public void play() {
		paused = false;
	}
}
