/*
 * Checks MessageDispatcher's routing. The constructor resets frames, reinitialises the dispatcher
 * and registers three receivers, which get consecutive IDs. Unit records each delivered message as
 * sender, type and data, and can run a callback during delivery; tests use that callback to change
 * registrations while a send is in progress. The tests cover direct sends, broadcasts, tag groups
 * and removal.
 */
using System.Collections.Generic;
using Xunit;

public class MessageDispatchTests {
	class Unit : IMessageReceiver {
		int id;
		public List<string> got = new List<string>();
		/// <summary>
		/// Runs inside onMessageReceived, letting a test change the dispatcher in the middle of a
		/// delivery.
		/// </summary>
		public System.Action then;
		public void setID(int _id) { id = _id; }
		public int getID() { return id; }
		public void onMessageReceived(MDMessage m) { got.Add(m.sender + ":" + m.messageType + ":" + m.messageDataString); if (then != null) then(); }
	}

	Unit a = new Unit(), b = new Unit(), c = new Unit();

	public MessageDispatchTests() {
		UnityEngine.Frames.Reset();
		MessageDispatcher.init();
		MessageDispatcher.registerReceiver(a);
		MessageDispatcher.registerReceiver(b);
		MessageDispatcher.registerReceiver(c);
	}

	[Fact]
	public void SendAndBroadcastReachTheirReceivers() {
		Assert.Equal(b.getID() + 1, c.getID());
		MessageDispatcher.Self.sendMessage(a.getID(), b.getID(), "HIT", "5");
		MessageDispatcher.Self.sendMessage(a.getID(), 9999, "HIT", "lost");
		MessageDispatcher.Self.broadcastMessage(MessageDispatcher.SENDER_UNKNOWN, "DIE", "");

		// SENDER_UNKNOWN shows up as -1 in the recorded sender, and the send to the unregistered
		// ID 9999 reaches nobody.
		Assert.Equal(new[] { "-1:DIE:" }, a.got);
		Assert.Equal(new[] { a.getID() + ":HIT:5", "-1:DIE:" }, b.got);
		Assert.Equal(new[] { "-1:DIE:" }, c.got);
		Assert.Equal(4, MessageDispatcher.messages.Count);
	}

	[Fact]
	public void GroupSendReachesEachTaggedUnitOnce() {
		MessageDispatcher.tagReceiver(a, "enemy");
		// Tagging twice with the same tag keeps a single entry. A unit in both named groups still
		// receives the message once, and the unknown group name is ignored.
		MessageDispatcher.tagReceiver(a, "enemy");
		MessageDispatcher.tagReceiver(a, "boss");
		MessageDispatcher.tagReceiver(b, "boss");
		MessageDispatcher.tagReceiver(c, "friend");

		MessageDispatcher.Self.sendMessageToGroup(7, "GO", "now", "enemy", "boss", "nobody");

		Assert.Equal(new[] { "7:GO:now" }, a.got);
		Assert.Equal(new[] { "7:GO:now" }, b.got);
		Assert.Empty(c.got);
		Assert.Equal(new[] { "enemy", "boss" }, MessageDispatcher.tags[a.getID()]);
	}

	[Fact]
	public void DeliveryGoesOnWhenAReceiverRegistersAnotherUnit() {
		Unit d = new Unit();
		MessageDispatcher.tagReceiver(a, "enemy");
		MessageDispatcher.tagReceiver(c, "enemy");
		// Registering d during the broadcast must not break delivery to the rest, and d, added
		// after delivery began, is not reached.
		a.then = delegate { MessageDispatcher.registerReceiver(d); };
		MessageDispatcher.Self.broadcastMessage(1, "ALL", "");
		// Tagging b into the group while that group is being sent to must likewise leave c's
		// delivery intact.
		a.then = delegate { MessageDispatcher.tagReceiver(b, "enemy"); };
		MessageDispatcher.Self.sendMessageToGroup(2, "GO", "", "enemy");
		Assert.Equal(new[] { "1:ALL:", "2:GO:" }, c.got);
		Assert.Empty(d.got);
	}

	[Fact]
	public void UntagAndUnregisterTakeAUnitOutOfItsGroups() {
		MessageDispatcher.tagReceiver(a, "enemy");
		MessageDispatcher.tagReceiver(b, "enemy");
		MessageDispatcher.tagReceiver(b, "boss");
		Assert.True(MessageDispatcher.isTagged(a, "enemy"));
		Assert.False(MessageDispatcher.isTagged(c, "enemy"));
		Assert.False(MessageDispatcher.isTagged(a, "nobody"));

		MessageDispatcher.untagReceiver(a, "enemy");
		// Untagging a unit that never had the tag is accepted without error.
		MessageDispatcher.untagReceiver(c, "enemy");
		int bID = b.getID();
		// Unregistering resets the unit's ID to 0, removes it from units and from every tag list,
		// so later group sends and broadcasts skip it.
		MessageDispatcher.unregisterReceiver(b);

		Assert.False(MessageDispatcher.isTagged(a, "enemy"));
		Assert.Equal(0, b.getID());
		Assert.False(MessageDispatcher.units.ContainsKey(bID));
		Assert.Empty(MessageDispatcher.tagsUnits["boss"]);
		MessageDispatcher.Self.sendMessageToGroup(1, "GO", "", "enemy", "boss");
		MessageDispatcher.Self.broadcastMessage(1, "ALL", "");
		Assert.Equal(new[] { "1:ALL:" }, a.got);
		Assert.Empty(b.got);
	}
}
