// Stand-in for the LuaInterface library, handing on to NLua: a Lua function called from C#.

namespace LuaInterface {
	public class LuaFunction {
		Lua owner;
		NLua.LuaFunction function;

		internal LuaFunction(Lua _owner, NLua.LuaFunction _function) {
			owner = _owner;
			function = _function;
		}

		public object[] Call(params object[] args) {
			try {
				return function.Call(args);
			}
			catch(NLua.Exceptions.LuaException e) {
				throw owner.raise(e);
			}
		}
	}
}
