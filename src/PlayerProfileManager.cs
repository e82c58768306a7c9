using System;
using BelnoTec.Utils;


/// <summary>
/// This class manages loading and saving to storage player profile data
/// </summary>
public class PlayerProfileManager {
	
	/** Singleton */
	protected static PlayerProfileManager _self;
	
	/** currently running player */
	public static PlayerProfile currentPlayer;

	/** Create a new player inventory each time a new player profile is created */
	public bool alwaysNew = true;
	
	//--------------------------------------------------------------------------
	public PlayerProfileManager() {
		
	}
	/** Singleton Accessor */
	public static PlayerProfileManager Self {
		get {
			if(_self == null) {
				_self = new PlayerProfileManager();
			}
			return _self;
		}
	}
	//--------------------------------------------------------------------------
	public static void init() {
		
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Evaluates if there exists a profile for a given player name and sets
	/// the current player accordingly. 
	/// </summary>
	public void loadOrCreatePlayerProfile(string playerName) {
		// check if profile exists
		if(EvilPlayerPrefs.HasKey(buildProfileName(playerName))) {
			try {
				loadPlayerProfile(playerName);
				return;
			}
			catch(Exception) {
				EvilLogger.log( 
					"Error in player profile data for player " + playerName + 
					", creating a new one", LogMode.error);
			}
		}
		createPlayerProfile(playerName);
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Creates a player profile.
	/// </summary>
	public void createPlayerProfile(string playerName) {
		EvilLogger.log("Creating profile for player " + playerName);		
		currentPlayer = new PlayerProfile(playerName);
		
		// execute player creation script
		LuaManager.executeFunctionIfExists("createPlayerProfile_" + playerName, 
			currentPlayer.playerStats, currentPlayer.inventory
		);
		
		// save profile
		saveCurrentPlayerProfile();
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Loads a player profile.
	/// </summary>
	public void loadPlayerProfile(string playerName) {
		EvilLogger.log("Loading profile for player " + playerName);
		string json = EvilPlayerPrefs.GetString(buildProfileName(playerName));
		currentPlayer = StringUtils.deSerializeFromString<PlayerProfile>(json);
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Saves the current player profile to local Storage.
	/// </summary>
	public void saveCurrentPlayerProfile() {
		string json = StringUtils.serializeToString(currentPlayer);
		EvilPlayerPrefs.SetString(buildProfileName(currentPlayer.playerName), json);			
	}
	//--------------------------------------------------------------------------
	public string buildProfileName(string playerName) {
		return "Dow1.0_PlayerProfile_" + playerName;
	}
}
