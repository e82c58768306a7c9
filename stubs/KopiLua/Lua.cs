// Stand-in for the KopiLua library (namespace KopiLua.Lua), as LuaInterface exposes it: the error a
// script raises and the interpreter state whose stack holds that error's message.
using System;

namespace KopiLua.Lua {
	public class LuaException : Exception {
		public LuaException(string message) : base(message) {
		}
	}

	public class Value {
		public object p;
	}

	public class lua_TValue {
		public Value value = new Value();
	}

	public class lua_State {
		public lua_TValue[] stack = new lua_TValue[0];

		/** leaves the message on the stack, as the failed call left it, and makes the exception to throw */
		internal LuaException raise(string message) {
			lua_TValue tVal = new lua_TValue();
			tVal.value.p = message;
			stack = new lua_TValue[] { tVal };
			return new LuaException(message);
		}
	}
}
