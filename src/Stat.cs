/// <summary>
/// Represents a game stat: a sum/mul/substitutive/normal value which can either
/// represent a float or a string
/// </summary>
public class Stat {
	
	/** stat id */
	public string id;
	
	/** stat value, float */
	public float valueF;
	
	/** stat value, string */
	public string valueS;
	
	/** stat type */
	public statType type;


	//--------------------------------------------------------------------------
	public Stat() {
	}
	//--------------------------------------------------------------------------
	public Stat(string _id, float _value) {
		id = _id;
		valueF = _value;
		type = statType.normal;	
	}
	//--------------------------------------------------------------------------
	public Stat(string _id, string _value) {
		id = _id;
		valueS = _value;
		type = statType.normal;	
	}
	//--------------------------------------------------------------------------
	public Stat(string _id, float _value, statType _type) {
		id = _id;
		valueF = _value;
		type = _type;
	}
}
