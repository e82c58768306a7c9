/*
 * Runs a unit's program as an ordered chain of nodes, each pairing a module with an actuator. The
 * constructor builds psize nodes with type-4 modules. addScriptNode appends a node and points the
 * previous node's nextModule at it. processScript walks the nodes in order, starting from zero
 * pure energy and feeding each module the previous module's out energy.
 */
using UnityEngine;
using System.Collections.Generic;


public class ScriptNode {

	public PGModule module;
	public PGActuator actuator;
	public PGModule nextModule;

}


public class PGScriptProcessor {
	
	public List<ScriptNode> nodes;
	
	public PGScriptProcessor( int psize ){
		nodes = new List<ScriptNode>();
		for(int i=0; i<psize; i++){
			addScriptNode( new PGModule(4) ,new PGActuator());
		}

	}
	
	public void addScriptNode(PGModule module , PGActuator actuator){
		ScriptNode sc = new ScriptNode();
		sc.module = module;
		sc.actuator = actuator;
		nodes.Add(sc);
		if( nodes.Count>1){
			nodes[nodes.Count-2].nextModule = sc.module;
		}
	}


	/// <summary>
	/// Processes the script, first module is fed an energy of 0 and the rest is automatically
	/// balanced by flow
	/// </summary>
	public void processScript(){
		PGEnergy inputEnergy = new PGEnergy(PGEnergyType.pure,0);
		for(int i=0; i<nodes.Count; i++){
			ScriptNode sc = nodes[i];
			sc.module.energyIn(inputEnergy);

			PGEnergy actuatorEnergy = sc.module.getDeployEnergy();
			// The variable is reused to carry this module's output into the next node's energyIn.
			inputEnergy = sc.module.getOutEnergy();

			sc.actuator.operate( actuatorEnergy ); //operate after getting deploy energy to ensure a valid value
			sc.module.calculateEnergyBalance();

		}


	}

	






}
