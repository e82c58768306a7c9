/*
 * Energy kinds, and the PGEnergy value that carries a kind and an intensity between plugs and
 * modules.
 */
using UnityEngine;

public enum PGEnergyType {
	light		,
	blast		,
	heal		,
	pure		,
	cinetic
}

// carica del modulo
public class PGEnergy {

	public PGEnergyType energyType;
	public float intensity;

	public PGEnergy(PGEnergyType _energyType,float _intensity){
		energyType = _energyType;
		intensity = _intensity;

	}




}
