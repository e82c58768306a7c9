// Stand-in for the LuaInterface library, handing on to NLua: a Lua function called from C#.
using System;

namespace LuaInterface {
	public class LuaFunction {
		Lua owner;
		NLua.LuaFunction function;

		public LuaFunction(Lua _owner, NLua.LuaFunction _function) {
			owner = _owner;
			function = _function;
		}

		public object[] Call(params object[] args) {
			try {
				object[] res = function.Call(args);
				return res ?? new object[0];
			}
			catch(NLua.Exceptions.LuaException e) {
				throw owner.raise(e);
			}
		}
	}
}
