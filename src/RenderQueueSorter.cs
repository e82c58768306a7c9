/*
 * On the first Awake of any instance, sets every listed material's renderQueue to its group's
 * queue, skips null entries, then removes this component but keeps its GameObject; later instances
 * only remove themselves. Groups apply in array order, so a material
 * listed in two groups ends up with the later group's queue.
 */
using UnityEngine;

public class RenderQueueSorter : MonoBehaviour {
	//This script changes renderqueues
	//Non changeable queues are: skybox (1000), transparant (3000), overlays (4000)
	//Assign the queues you want and attach this script to a gameobject in your first scene

	[System.Serializable]
	public class QueueGroup {
		public int queue;
		public Material[] materials;
	}
	public QueueGroup[] queueGroups;

	//This must be done only once, if there are more objects with this script (e.g. in multiple scenes), destroy the others
	static bool queuesSet = false;
	
	void Awake() {
		// When queuesSet is true, the component removes itself without touching any material.
		if (queuesSet) {
			Destroy(this);
			return;
		}
		
		for(int g=0; g<queueGroups.Length; g++) {
			QueueGroup queueGroup = queueGroups[g];
			for(int m=0; m<queueGroup.materials.Length; m++) {
				if (queueGroup.materials[m]!=null) {
					queueGroup.materials[m].renderQueue = queueGroup.queue;
				}
			}
		}
		queuesSet = true;
		
		Destroy(this);
	}
}
