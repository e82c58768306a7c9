using UnityEngine;



/// <summary>
/// This class represents an rpg perk: a temporary change in the object
/// stats that can either be instantaneous, have a fixed duration or be 
/// permanent
/// </summary>
public class Perk  {
	
	/** Perk stats */
	public StatsContainer perkStats;

	/** This perk mode */
	public perkMode mode;

	/** This perk duration (EasingsTime) */
	public float perkDuration;

	/** perk type, lets us track the linked lua function code */
	public string perkType;

		//--------------------------------------------------------------------------
	public Perk() {	
	}

	//--------------------------------------------------------------------------
	public Perk(string _perkType) {	
		perkType = _perkType;
		perkStats = new StatsContainer();
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// Load the perk details from a lua file
	/// </summary>
	public void loadPerk() {
		EvilLogger.log("Loading perk stats, type: " + perkType);
		
		LuaManager.executeFunctionIfExists("createPerk_" + perkType, perkStats);
		
		string pm = perkStats.getStatString("PerkInfo", "Mode");
		switch(pm) {
			case "oneshot":
				mode = perkMode.oneShot;
				break;
			case "timed":
				mode = perkMode.timed;
				break;
			case "permanet":
				mode = perkMode.permanent;
				break;
			default:
				mode = perkMode.permanent;
				break;
		}
		perkDuration = perkStats.getStatValue("PerkInfo", "Duration");
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Get a clone of this perk
	/// </summary>
	public Perk clonePerk() {
		return new Perk(perkType) {
			perkStats = perkStats,
			mode = mode,
			perkDuration = perkDuration,
		};
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Do the perk: affect the game unit according to the perk perferences
	/// </summary>
	public void doPerk(RPGUnit target) {
		LuaManager.executeFunctionIfExists("doPerk_" + perkType, target);
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// executed when this perk is assigned to a game unit.
	/// </summary>
	public void onPerkAttached(RPGUnit target) {
		LuaManager.executeFunctionIfExists("onPerkAttached_" + perkType, target);
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Executed when a perk is removed from a game unit (haste, etc)
	/// </summary>
	public void onPerkRemoved(RPGUnit target) {
		LuaManager.executeFunctionIfExists("onPerkRemoved_" + perkType, target);
	}
}
