/*
 * Tests a two-slot "Weapons" container. Adding returns null when the item is placed and the item
 * itself when it is not, and items can go at a given index, replacing what is there.
 */
using Xunit;

public class InventoryTests {
	/// <summary>
	/// Each test gets a new instance, so each starts with an empty container.
	/// </summary>
	Inventory inv = new Inventory();
	GameUnit sword = new GameUnit("sword", "p", "r"), shield = new GameUnit("shield", "p", "r"), bow = new GameUnit("bow", "p", "r");

	public InventoryTests() {
		UnityEngine.Frames.Reset();
		inv.addInventoryContainer("Weapons", 2);
	}

	[Fact]
	public void ItemsFillTheFirstFreeSlotUntilFull() {
		InventorySlotContainer w = inv["Weapons"];
		Assert.Null(inv.addToSlot("Weapons", sword));
		Assert.Null(inv.addToSlot("Weapons", shield));
		Assert.True(w.isFull());
		// A full container hands the item back and reports −1 for a free slot.
		Assert.Same(bow, inv.addToSlot("Weapons", bow));
		Assert.Equal(-1, w.getFreeSlot());

		Assert.Same(sword, w.removeFromSlot(0));
		// Removing from an empty slot returns null, and slotsCount counts only occupied slots.
		Assert.Null(w.removeFromSlot(0));
		Assert.Equal(1, w.slotsCount);
		Assert.True(inv.isEmptySlot("Weapons", 0));
		Assert.Null(inv.addToSlot("Weapons", bow));
		Assert.Same(bow, inv.getfromSlot("Weapons", 0));
		Assert.True(w.isFull(1));
	}

	[Fact]
	public void SlotsTakeAPositionAndKnowWhatIsEquipped() {
		// Index 2 is past the two slots, so bow comes back.
		Assert.Same(bow, inv.addToSlot("Weapons", bow, 2));
		Assert.Null(inv.addToSlot("Weapons", sword, 1));
		Assert.Equal(0, inv["Weapons"].getFreeSlot());
		// A unit with the same first constructor argument counts as already equipped.
		Assert.True(inv["Weapons"].alreadyEquipped(new GameUnit("sword", "other", "other")));
		Assert.False(inv["Weapons"].alreadyEquipped(shield));
		// Adding at an occupied index replaces the item there and returns the old one.
		Assert.Same(sword, inv.addToSlot("Weapons", shield, 1));
		Assert.False(inv["Weapons"].isFull());
		Assert.Null(inv["Objects"]);

		inv["Weapons"].clear();
		Assert.Equal(0, inv["Weapons"].slotsCount);
		Assert.False(inv["Weapons"].alreadyEquipped(sword));
	}
}
