/*
 * Models a module that takes energy through inPlug, keeps it in energyStorage and emits fractions
 * through deployPlug and outPlug. Each getter takes half the store, capped at maxEnergyFlow, and
 * counts it in energyConsumed before plug efficiency is applied. calculateEnergyBalance later
 * subtracts that count and resets it. For example, a store of 30 gives 10 each way and leaves 10.
 */
using UnityEngine;

public class PGModule {

	public PGPlug inPlug;
	public PGPlug deployPlug;
	public PGPlug outPlug;

	public float coolDownTime;
	public int type;

	public float energyStorage;
	public float energyConsumed;
	protected float energyOut = .5f;
	protected float energyDeploy = .5f;

	public float maxEnergyFlow=10;
	public float maxEnergyStorage=100;

	public PGModule(int _type){
		inPlug = new PGPlug(PGEnergyType.blast,1);
		deployPlug = new PGPlug(PGEnergyType.blast,1);
		outPlug = new PGPlug(PGEnergyType.blast,1);
		type = _type;
		
	}

	
	public virtual void energyIn(PGEnergy energy){
		// This overwrites the store rather than adding to it, and the result is then clamped to
		// maxEnergyStorage.
		energyStorage = inPlug.flow(energy).intensity;
		energyStorage = Mathf.Min( energyStorage , maxEnergyStorage);
	
	}
	
	public virtual PGEnergy getDeployEnergy(){
		PGEnergy output = new PGEnergy(deployPlug.energyType,0);
		output.intensity = Mathf.Min(energyStorage*energyDeploy,maxEnergyFlow);
		energyConsumed += output.intensity;
		output.intensity *= deployPlug.efficency;
		
		return output;
	}

	public virtual PGEnergy getOutEnergy(){
		PGEnergy output = new PGEnergy(outPlug.energyType,0);
		output.intensity = Mathf.Min(energyStorage*energyOut,maxEnergyFlow);
		energyConsumed += output.intensity;
		output.intensity *= outPlug.efficency;
		
		return output;
	}

	public virtual void calculateEnergyBalance(){
		energyStorage -= energyConsumed;
		energyConsumed=0;
	}


}
