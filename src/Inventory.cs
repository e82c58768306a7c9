using UnityEngine;

/// <summary>
/// This class represents an inventory: an object being able to hold a number
/// of different containers. Each container has a fixed number of slots. Each
/// slot can hold a GameUnit.
/// </summary>
public class Inventory {
	
	/** a dictionary with containers */
	public SerializableDictionary<string, InventorySlotContainer> containers;

	//--------------------------------------------------------------------------
	public Inventory() {
		containers = new SerializableDictionary<string,InventorySlotContainer>();
	}
	//--------------------------------------------------------------------------
	public void addInventoryContainer(string containerName, int containerCapacity) {
		Debug.Log("adding container: " + containerName);
		containers[containerName] = new InventorySlotContainer(
			containerName, containerCapacity);
	}
	//--------------------------------------------------------------------------
	public GameUnit addToSlot(string containerName, GameUnit element, int slotPos) {
		return containers[containerName].addToSlot(element, slotPos);
	}
	//--------------------------------------------------------------------------
	public GameUnit addToSlot(string containerName, GameUnit element) {
		return containers[containerName].addToSlot(element);
	}
	//--------------------------------------------------------------------------
	public GameUnit getfromSlot(string containerName, int slotPos) {
		return containers[containerName].getfromSlot(slotPos);
	}

	//--------------------------------------------------------------------------
	public bool isEmptySlot(string containerName, int slotPos) {
		return containers[containerName].isEmpty(slotPos);
	}
	//--------------------------------------------------------------------------
	public InventorySlotContainer this[string key] {
		get {
			if(containers.ContainsKey(key))
				return containers[key];
			return null;
		}
	}


}
