using UnityEngine;

/// <summary>
/// This class controls a pooled object behavior, tracking the number
/// of times it has been created/destroyed and provides an interface to 
/// change it's behavior.
/// </summary>
public class PooledObjectController : MonoBehaviour {
	
	/** Object position in the pooler */
	public string poolID;

	/** number of times this object was activated */
	public int activated;

	/** number of times this object was deactivated */
	public int deactivated;
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// Executed when an object is activated, place specific code in other
	/// controllers by responding to SendMessage("OnObjectActivated").
	/// </summary>
	public void OnObjectActivated() {
		activated++;
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// Executed when an object is deactivated, place specific code in other
	/// controllers by responding to SendMessage("OnObjectDeactivated").
	/// </summary>
	public void OnObjectDeactivated() {
		deactivated++;

	}
}
