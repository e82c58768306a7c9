/// <summary>
/// A lazily created singleton; the static loadRules reruns the RPG startup Lua scripts in
/// LuaManager's shared interpreter.
/// </summary>
public class RuleManager {
	
	protected static RuleManager _self;

	public RuleManager() {

	}

	public static RuleManager Self {
		get {
			if(_self == null) {
				_self = new RuleManager();	
			}
			return _self;
		}
	}
	
	/// <summary>
	/// Reload default rules
	/// </summary>
	public static void loadRules() {			
		LuaManager.executeRPGStartupScripts();
	}
}
