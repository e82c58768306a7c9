using BelnoTec.Utils;
using UnityEngine;


/// <summary>
/// A player profile holds all persistent properties of the player across
/// several games: name, stats, inventory, etc
/// </summary>
public class PlayerProfile {
	
	/** player name */
	public string playerName;
	
	/** player stats */
	public StatsContainer playerStats;
	
	/** Player inventory */
	public Inventory inventory;
	
	//--------------------------------------------------------------------------
	public PlayerProfile() {
		playerStats = new StatsContainer();
		inventory = new Inventory();
	}
	
	//--------------------------------------------------------------------------
	public PlayerProfile(string name) {
		playerName = name;
		playerStats = new StatsContainer();
		inventory = new Inventory();
	}
	
}
