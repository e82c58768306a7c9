/*
 * A static registry that maps IMessageReceiver objects by integer ID. tags lists the tags of each
 * ID, and tagsUnits maps each tag to its receivers. Messages are delivered synchronously through
 * onMessageReceived, and each delivery is also appended to messages. init must run before
 * registration or tagging, because the collections stay null until then.
 */
using System;
using System.Collections.Generic;

public class MDMessage {
	public	int		sender;
	public	String	messageType;
	public	String	messageDataString;

	public MDMessage(int _sender, String _messageType, String _messageDataString) {

		sender				= _sender;
		messageType			= _messageType;
		messageDataString	= _messageDataString;
	}

}

public class mds {
	public IMessageReceiver rec;
	public MDMessage		mes;

}

public class MessageDispatcher
{
	protected static MessageDispatcher _self;
	
	public const int SENDER_UNKNOWN	= -1;
	
	public static Dictionary<int, IMessageReceiver>			units;
	public static Dictionary<int, List<String>>				tags;
	public static Dictionary<String, Dictionary<int, IMessageReceiver>>	tagsUnits;

	public static List<mds>	messages;

	/// <summary>
	/// IDs start at 1 and are never reused. An ID of 0 marks an unregistered receiver, and init
	/// does not reset the counter.
	/// </summary>
	public static int		idCount;

	public static MessageDispatcher Self {
		get {
			if (_self == null) {
				_self = new MessageDispatcher();
			}
			return _self;
		}
	}

	/// <summary>
	/// Replaces every collection, dropping all registrations, tags and logged messages.
	/// </summary>
	public static void init() {
		
		units		= new Dictionary<int, IMessageReceiver>();
		tags		= new Dictionary<int, List<string>>();
		tagsUnits	= new Dictionary<string, Dictionary<int, IMessageReceiver>>();

		messages	= new List<mds>();
	}

	/// <summary>
	/// Registering the same receiver twice gives it a new ID, and the entry under the old ID is
	/// left in place.
	/// </summary>
	public static void registerReceiver(IMessageReceiver unit) {
		unit.setID(getFreeID());
		units[unit.getID()]	= unit;
	}

	public static void unregisterReceiver(IMessageReceiver unit) {
		// Tags must be removed before the ID is cleared, since untagAll finds them by the
		// receiver's current ID.
		untagAll(unit);

		units.Remove(unit.getID());
		unit.setID(0);
	}


	/// <summary>
	/// tags and tagsUnits are kept as mirror images, and a duplicate tag is ignored. The receiver
	/// does not need to be registered.
	/// </summary>
	public static void tagReceiver(IMessageReceiver unit, String tag) {

		if (!tags.ContainsKey(unit.getID())) {

			tags[unit.getID()]			= new List<String>();
		}
		
		if (tags[unit.getID()].Contains(tag)) {
			return;
		}
		
		tags[unit.getID()].Add(tag);
		
		if (!tagsUnits.ContainsKey(tag)) {
			
			tagsUnits[tag]				= new Dictionary<int, IMessageReceiver>();
		}
		tagsUnits[tag][unit.getID()]	= unit;
		
	}



	public static bool isTagged(IMessageReceiver unit, String tag) {

		if (!tagsUnits.ContainsKey(tag)) {
			
			return	false;
		}
		
		if (!tagsUnits[tag].ContainsKey(unit.getID())) {
			return	false;
		}
		
		return true;
		
	}

	public static void untagReceiver(IMessageReceiver unit, String tag) {

		if (!tags.ContainsKey(unit.getID())) {
			return;
		}
		
		if (!tags[unit.getID()].Contains(tag)) {
			return;
		}
		
		// Empty tag lists and tag dictionaries are left in place after removal.
		tagsUnits[tag].Remove(unit.getID());
		tags[unit.getID()].Remove(tag);

	}


	public static void untagAll(IMessageReceiver unit) {

		if (!tags.ContainsKey(unit.getID())) {
			return;
		}
		
		
		foreach(String tag in tags[unit.getID()]) {
			tagsUnits[tag].Remove(unit.getID());
		}
		tags.Remove(unit.getID());

	}

	public static int getFreeID() {
		return ++idCount;
	}


	public void sendMessage(int from, int to, String messageType, String messageData) {
		
		// Messages to an unknown ID are dropped silently. The receiver gets a separate MDMessage
		// instance from the one logged.
		if (!units.ContainsKey(to)) {
			return;
		}
		mds mds			= new mds();
		mds.rec	= units[to];
		mds.mes = new MDMessage(from, messageType, messageData);

		messages.Add(mds);

		units[to].onMessageReceived(new MDMessage(from, messageType, messageData));
		
	}
	

	public void broadcastMessage(int from, String messageType, String messageData) {
		
		// Iterating over a copy lets receivers register or unregister while being notified.
		foreach(KeyValuePair<int, IMessageReceiver> entry in new List<KeyValuePair<int, IMessageReceiver>>(units)) {
			
			mds mds			= new mds();
			mds.rec	= entry.Value;
			mds.mes = new MDMessage(from, messageType, messageData);
			
			messages.Add(mds);

			entry.Value.onMessageReceived(new MDMessage(from, messageType, messageData));
		}
		
	}
	
	public void sendMessageToGroup(int from, String messageType, String messageData, params String[] categoriesTag) {
		// sent keeps a receiver listed under several of the given tags to one delivery; with tags
		// "a" and "b" both holding ID 3, it receives one message.
		Dictionary<int, bool>	sent	= new Dictionary<int, bool>();

		foreach(String tag in categoriesTag) {
			
			if (!tagsUnits.ContainsKey(tag)) {
				continue;
			}

			foreach(KeyValuePair<int, IMessageReceiver> gu in new List<KeyValuePair<int, IMessageReceiver>>(tagsUnits[tag])) {

				if (sent.ContainsKey(gu.Key)) {
					continue;
				}

				mds mds			= new mds();
				mds.rec	= gu.Value;
				mds.mes = new MDMessage(from, messageType, messageData);
				
				messages.Add(mds);

				gu.Value.onMessageReceived(new MDMessage(from, messageType, messageData));
				sent[gu.Key]	= true;
			}

		}

	}

	public void update() {
		
	}

}
