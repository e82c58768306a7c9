/*
 * Stores GameUnits in a fixed-size array where null marks an empty slot, and slotsCount counts the
 * occupied slots so that isFull() can compare it with capacity. Each add method returns whatever
 * did not end up stored: the occupant it displaced, or the element itself when it could not be
 * placed.
 */
using BelnoTec.Utils;
using UnityEngine;

/// <summary>
/// This holds an inventory slot container
/// </summary>
public class InventorySlotContainer {
	
	/** Container name */
	public string containerName;

	/** total capacity */
	public int capacity;

	/** slots */
	public GameUnit[] slots;

	/** number of slots */	
	public int slotsCount;

	//--------------------------------------------------------------------------
	public InventorySlotContainer() {
		slotsCount = 0;
	}
	//--------------------------------------------------------------------------
	public InventorySlotContainer(string _containerName, int _capacity) {
		containerName = _containerName;
		capacity = _capacity;
		slots = new GameUnit[_capacity];
		slotsCount = 0;
	}

	//--------------------------------------------------------------------------
	public GameUnit addToSlot(GameUnit element, int slotPos) {
		
		// A position past the last slot hands the element back unchanged. For example, with
		// capacity 3, slotPos 3 returns the element. A negative slotPos throws
		// IndexOutOfRangeException.
		if(slotPos  > slots.Length -1) {
			return element;
		}
		
		GameUnit tmp = slots[slotPos];
		slots[slotPos] = element;
		// The count only rises when an empty slot is filled, so replacing an occupant keeps
		// slotsCount steady.
		if(tmp == null)
			slotsCount++;
		return tmp;
	}
	//--------------------------------------------------------------------------
	public GameUnit addToSlot(GameUnit element) {
		// This returns the element itself when there is no free slot. Otherwise the inner call
		// returns the free slot's old value, null, so a null result means the element was stored.
		GameUnit tmp = element;
		for(int i = 0; i < slots.Length; i++) {
			if(slots[i] == null) {
				tmp = addToSlot(element, i);
				break;	
			}
		}
		return tmp;
	}
	//--------------------------------------------------------------------------
	public int getFreeSlot() {
		for(int i = 0; i < slots.Length; i++) {		
			if(slots[i] == null) {
				return i;
			}
		}
		// -1 means every slot is occupied.
		return -1;
	}

	//--------------------------------------------------------------------------
	public GameUnit getfromSlot(int slotPos) {	
		return slots[slotPos];
	}
	//--------------------------------------------------------------------------
	public GameUnit removeFromSlot(int slotPos) {
		// Removing from an empty slot returns null and leaves slotsCount untouched.
		if(slots[slotPos] == null) {
			return null;
		}

		GameUnit tmp = slots[slotPos];
		slots[slotPos] = null;
		slotsCount--;
		return tmp;
	}
	//--------------------------------------------------------------------------
	public bool isEmpty(int slotPos) {
		return (slots[slotPos] == null);
	}
	//--------------------------------------------------------------------------
	public bool isFull(int slotPos) {
		// This is true when the given slot is occupied; the overload with no arguments tests the
		// whole container.
		return (slots[slotPos] != null);	
	}
	//--------------------------------------------------------------------------
	public bool isFull() {
		return capacity == slotsCount;
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Check if an item of the same id exists in the slot container
	/// </summary>
	public bool alreadyEquipped(GameUnit element) {
		for(int i = 0; i < slots.Length; i++) {
			if((slots[i] != null) && 
			   (slots[i].gameUnitID == element.gameUnitID)) {
				return true;
			}
		}
		return false;
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Remove all items stored in container
	/// </summary>
	public void clear() {
		// A fresh array of capacity length replaces the old one, emptying every slot at once.
		slots = new GameUnit[capacity];
		slotsCount = 0;
	}
}
