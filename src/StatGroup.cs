/*
 * Keeps named Stat entries in a dictionary, creating each stat with value 0 and the normal type
 * the first time it is set or read. Setters update only the field they are given.
 */
using System.Collections.Generic;


/// <summary>
/// This class representes a group of stats, gropued by sources (perks, etc)
/// </summary>
public class StatGroup {
	
	/** group id */
	public string id;
	
	/** contained stats */
	public SerializableDictionary<string,Stat> stats;


	//--------------------------------------------------------------------------
	public StatGroup() {
		stats = new SerializableDictionary<string,Stat>();
	}
	//--------------------------------------------------------------------------
	public Stat createStat(string id) {
		// An existing stat with the same id is replaced by a new zeroed one.
		Stat s = new Stat(id, 0);
		stats[id] = s;
		return s;
	}
	//--------------------------------------------------------------------------
	public void destroyStat(string id){ 
		if(stats.ContainsKey(id))
			stats.Remove(id);
	}
	//--------------------------------------------------------------------------
	public void setStat(string id, float value) {
		if(! stats.ContainsKey(id)) 
			createStat(id);
		// The string field and type of an existing stat are left as they are.
		stats[id].valueF = value;
	}
	//--------------------------------------------------------------------------
	public void setStat(string id, string value) {
		if(! stats.ContainsKey(id)) 
			createStat(id);
		stats[id].valueS = value;
	}
	//--------------------------------------------------------------------------
	public void setStat(string id, float value, statType type) {
		if(! stats.ContainsKey(id)) 
			createStat(id);
		stats[id].valueF = value;
		stats[id].type = type;
	}
	//--------------------------------------------------------------------------
	public Stat getStat(string id) {
		// Reading a missing id stores a new zeroed stat, so even a lookup adds an entry; for
		// example, getStat("Speed") on an empty group returns valueF 0.
		if(stats.ContainsKey(id)) {
			return stats[id];		
		}
		Stat s = new Stat(id, 0);
		stats[id] = s;
		return s;
	}
	//--------------------------------------------------------------------------
	public Stat this[string key] {
		get {
			return getStat(key);
		}
	}
}
