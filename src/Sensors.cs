/*
 * Sorts nearby units into enemies and friends and reports changes to its own unit. It does this
 * with a tag list and an ID list for each side, plus a child trigger sphere whose radius follows
 * the unit's EnemySensorRange stat every frame. When another collider enters or leaves the
 * trigger, its GameUnitConnector is checked against the enemy tags first and then the friend tags.
 * The unit is then added to or removed from the matching in-range list, and an ENTER or EXIT
 * message is sent to this unit's own ID. Start must run before any trigger event, because it
 * creates the in-range lists and fetches the connector that Update and the handlers read.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("PlanetGrind/Sensors")]
public class Sensors : MonoBehaviour 
{
	/// <summary>
	/// Tags that mark another unit as an enemy; the set methods keep each tag in at most one of
	/// enemyTags and friendTags.
	/// </summary>
	public List<string> enemyTags;
	/// <summary>
	/// Numeric IDs are moved between sides by setFriendID, setEnemyID and setNeutralID, in the same
	/// way as the tags.
	/// </summary>
	public List<int> enemyID;
	
	public List<string> friendTags;
	public List<int> friendID;

	/// <summary>
	/// Fetched in Start from this GameObject; it supplies the sensor range stat and the unit ID
	/// used as the message recipient.
	/// </summary>
	public GameUnitConnector connector;
	/// <summary>
	/// Left empty until the first Update, which builds the child trigger and stores its collider
	/// here.
	/// </summary>
	public SphereCollider sensorTrigger;

	/// <summary>
	/// Filled and emptied by the trigger handlers; one entry is added per qualifying enter event.
	/// </summary>
	public List<GameUnitConnector> enemyInRange;
	public List<GameUnitConnector> friendInRange;
	void Start	()
	{
		connector = GetComponent<GameUnitConnector>();
		enemyInRange = new List<GameUnitConnector>();
		friendInRange = new List<GameUnitConnector>();
	}
	
	/// <summary>
	/// Builds the trigger on the first frame if none is assigned, then copies the range stat into
	/// the radius on every frame, so stat changes take effect at once.
	/// </summary>
	void Update	()
	{
		if(sensorTrigger == null)
        {
            GameObject _trigger = new GameObject("Sensors");
            // The child goes on the Sensors layer, which SimpleMover's shooting raycast masks out
            // so that shots pass through sensor spheres.
            _trigger.layer = LayerMask.NameToLayer("Sensors");
            _trigger.transform.parent = transform;
            // Zero local position keeps the sphere centred on the unit as it moves.
            _trigger.transform.localPosition = Vector3.zero;
            sensorTrigger = _trigger.AddComponent<SphereCollider>();
            _trigger.AddComponent<Collidatore>();
            sensorTrigger.isTrigger = true;
        }
		sensorTrigger.radius = connector["Sensors"]["EnemySensorRange"].valueF;
	}
	
	/// <summary>
	/// With true the tag becomes a friend tag; with false it is removed from both lists and becomes
	/// neutral.
	/// </summary>
	public void setFriendTag (string tag, bool setunset)
	{
		if(setunset) 
		{
			setFriendTag(tag);
		}
		else 
		{
			setNeutralTag(tag);
		}
	}
	public void setEnemyTag		(string tag, bool setunset)
	{
		if(setunset) 
		{
			setEnemyTag(tag);
		}
		else 
		{
			setNeutralTag(tag);
		}
	}
	/// <summary>
	/// Adds the tag only if it is missing, so there are no duplicates, and removes it from the
	/// enemy side.
	/// </summary>
	public void setFriendTag	(string tag)
	{
        if(!friendTags.Contains(tag))   friendTags.Add(tag);
        if(enemyTags.Contains(tag))     enemyTags.Remove(tag);
	}
	public void setEnemyTag		(string tag)
	{ 
		if(!enemyTags.Contains(tag))   enemyTags.Add(tag);
        if(friendTags.Contains(tag))    friendTags.Remove(tag);
	}
	/// <summary>
	/// A neutral tag is simply absent from both lists; removing a missing tag does nothing.
	/// </summary>
	public void setNeutralTag	(string tag)
	{ 
		if(enemyTags.Contains(tag))    enemyTags.Remove(tag);
        if(friendTags.Contains(tag))   friendTags.Remove(tag);
	}
	
	public void setFriendID		(int id)
	{
        if(!friendID.Contains(id))   friendID.Add(id);
        if(enemyID.Contains(id))    enemyID.Remove(id);
	}
	public void setEnemyID(int id)
	{		
        if(!enemyID.Contains(id))   enemyID.Add(id);
        if(friendID.Contains(id))    friendID.Remove(id);
	}
	public void setNeutralID	(int id)
	{
        if(enemyID.Contains(id))    enemyID.Remove(id);
        if(friendID.Contains(id))   friendID.Remove(id);
	}
	
	/// <summary>
	/// Units without a GameUnitConnector, such as terrain or props, are ignored.
	/// </summary>
	public void OnTriggerEnter(Collider target)
	{
		GameUnitConnector gc = target.gameObject.GetComponent<GameUnitConnector>();
		if(gc==null) 
		{
			return;
		}
        bool isEnemy = false, isFriend = false;
        // A unit counts as an enemy if it carries any one of the enemy tags.
        foreach(string enemy in enemyTags)
        {
            isEnemy = isEnemy || MessageDispatcher.isTagged(gc.gameUnit, enemy);
        }
        
        if(!isEnemy)//un unità non può essere nemica e amica di se stessa
        {
            foreach(string friend in friendTags)
            {
                isFriend = isFriend || MessageDispatcher.isTagged(gc.gameUnit, friend);
            }
        }
		if (isEnemy)
		{
			// Each enter event adds one entry, so a unit that enters twice appears twice until it
			// exits twice.
			enemyInRange.Add(gc);
			// The message goes to this unit's own ID and does not say which unit entered.
			MessageDispatcher.Self.sendMessage(MessageDispatcher.SENDER_UNKNOWN, connector.gameUnit.getID(), "ENEMYINRANGE", "ENTER");
		}
		if (isFriend)
		{
			friendInRange.Add(gc);
			MessageDispatcher.Self.sendMessage(MessageDispatcher.SENDER_UNKNOWN, connector.gameUnit.getID(), "FRIENDINRANGE", "ENTER");
		}
	}
	
	/// <summary>
	/// The tags are checked again at exit time, so a unit whose tags changed while it was inside
	/// may land in a different branch from the one it entered by.
	/// </summary>
	public void OnTriggerExit(Collider target)
	{
		GameUnitConnector gc = target.gameObject.GetComponent<GameUnitConnector>();
		if(gc==null) 
		{
			return;
		}
        bool isEnemy = false, isFriend = false;
        foreach(string enemy in enemyTags)
        {
            isEnemy = isEnemy || MessageDispatcher.isTagged(gc.gameUnit, enemy);
        }
        
        if(!isEnemy)//un unità non può essere nemica e amica di se stessa
        {
            foreach(string friend in friendTags)
            {
                isFriend = isFriend || MessageDispatcher.isTagged(gc.gameUnit, friend);
            }
        }
		if (isEnemy)
		{
			// List.Remove takes out only the first match and does nothing if the connector is not
			// in the list.
			enemyInRange.Remove(gc);
			MessageDispatcher.Self.sendMessage(MessageDispatcher.SENDER_UNKNOWN, connector.gameUnit.getID(), "ENEMYINRANGE", "EXIT");
		}
		if (isFriend)
		{
			friendInRange.Remove(gc);
			MessageDispatcher.Self.sendMessage(MessageDispatcher.SENDER_UNKNOWN, connector.gameUnit.getID(), "FRIENDINRANGE", "EXIT");
		}
	}
}
