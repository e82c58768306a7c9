using System.Collections.Generic;

/// <summary>
/// This class implements a perk factory: constructs perks from 
/// a description file and keeps track of perk instances.
/// </summary>
public class PerkFactory {
	
	/** Singleton */
	protected static PerkFactory _self;

	/** Contains the perks available */
	public static Dictionary<string, Perk> perksRepository;
	
	//--------------------------------------------------------------------------
	public PerkFactory() {
	}
	
	//--------------------------------------------------------------------------
	public static PerkFactory Self {
		get {
			if(_self == null) {
				_self = new PerkFactory();
			}
			return _self;
		}
	}

	//--------------------------------------------------------------------------
	public void addPerk(string perkName) {
		if(perksRepository == null) {
			perksRepository = new Dictionary<string, Perk>();
		}
		
		perksRepository[perkName] = new Perk(perkName);
		perksRepository[perkName].loadPerk();
	}
	//--------------------------------------------------------------------------
	public Perk getPerk(string perkName) {
		return perksRepository[perkName].clonePerk();
	}
}
