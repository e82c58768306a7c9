/*
 * A plug scales the energy passing through it by its efficiency and gives the result the plug's
 * own type. Energy of a different type is also multiplied by offTypeEfficiency, so 10 pure energy
 * through a blast plug of efficiency 1 comes out as 3 blast.
 */
using UnityEngine;

public class PGPlug {

	public PGEnergyType energyType;
	public float efficency;

	public float offTypeEfficiency = .3f;

	public PGPlug(PGEnergyType _energyType,float _efficiency){
		efficency = _efficiency;
		energyType = _energyType;
	}

	// restituisce l'energia del flow in base all'efficenza del plug
	public PGEnergy flow( PGEnergy inEnergy ){
		PGEnergy retVal = new PGEnergy(energyType,inEnergy.intensity*efficency);
		if( inEnergy.energyType != energyType ){
			retVal.intensity*=offTypeEfficiency;
		}
		return retVal;
	}


}
