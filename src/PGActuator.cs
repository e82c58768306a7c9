/*
 * Base actuator whose operate receives a node's deploy energy and does nothing.
 */
using UnityEngine;

public class PGActuator {
	

	public virtual void operate( PGEnergy en ){

	}
}
