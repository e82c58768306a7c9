/// <summary>
/// This class holds a group of stats: it is a collection of objects of class
/// StatGroup
/// </summary>
public class StatsContainer {
	
	/** Contains all stat groups */
	public SerializableDictionary<string, StatGroup> statGroups;
	
	//--------------------------------------------------------------------------
	public StatsContainer( ) {
		statGroups = new SerializableDictionary<string, StatGroup>();
	}
	//--------------------------------------------------------------------------
	public void createGroup(string id) {
		// An existing group is kept, never replaced.
		if(! statGroups.ContainsKey(id) ) {
			statGroups[id] = new StatGroup();
		}
	}
	//--------------------------------------------------------------------------
	public StatGroup getGroup(string id) {
		// Reading a group creates it when absent, so lookups never return null.
		if(! statGroups.ContainsKey(id) ) {
			createGroup(id);
		}
		return statGroups[id];
	}
	//--------------------------------------------------------------------------
	public void setStat_Add(string groupID, string statID, float value) {
		// These three wrappers differ only in the statType they pass.
		setStat(groupID, statID, value, statType.additive);
	}
	//--------------------------------------------------------------------------
	public void setStat_Mul(string groupID, string statID, float value) {
		setStat(groupID, statID, value, statType.multiplicative);
	}
	//--------------------------------------------------------------------------
	public void setStat_Rep(string groupID, string statID, float value) {
		setStat(groupID, statID, value, statType.substitutive);
	}
	//--------------------------------------------------------------------------
	public void setStat(string groupID, string statID, float value, statType type) {
		if(! statGroups.ContainsKey(groupID) ) {
			createGroup(groupID);
		}
		// Both value and type are overwritten.
		statGroups[groupID].setStat(statID, value, type);
	}
	//--------------------------------------------------------------------------	
	public void setStatVal(string groupID, string statID, float value) {
		if(! statGroups.ContainsKey(groupID) ) {
			createGroup(groupID);
		}
		// Only valueF changes; an existing stat keeps its type, and a new one gets the normal
		// type.
		statGroups[groupID].setStat(statID, value);
	}		
	//--------------------------------------------------------------------------	
	public void setStat(string groupID, string statID, float value) {
		if(! statGroups.ContainsKey(groupID) ) {
			createGroup(groupID);
		}
		statGroups[groupID].setStat(statID, value);
	}		
	//--------------------------------------------------------------------------	
	public void setStat(string groupID, string statID, string value) {
		if(! statGroups.ContainsKey(groupID) ) {
			createGroup(groupID);
		}
		statGroups[groupID].setStat(statID, value);
	}		
	//--------------------------------------------------------------------------
	public Stat getStat(string groupID, string statID) {
		if(! statGroups.ContainsKey(groupID) ) {
			createGroup(groupID);
		}
		// Asking for a stat that does not exist creates both its group and the stat.
		return statGroups[groupID].getStat(statID);
	}
	//--------------------------------------------------------------------------
	public string getStatString(string groupID, string statID) {
		// This is null for a stat never given a string. For example, Perk.loadPerk gets null for
		// an unset PerkInfo Mode and falls to its default case.
		return getStat(groupID, statID).valueS;
	}
	//--------------------------------------------------------------------------
	public float getStatValue(string groupID, string statID) {
		// A stat that was never set reads as 0.
		return getStat(groupID, statID).valueF;
	}
	//--------------------------------------------------------------------------
	public StatGroup this[string key] {
		get {
			// Like getGroup, indexing creates a missing group.
			return getGroup(key);
		}
	}
}
