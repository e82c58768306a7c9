// Stand-in for the LuaInterface library, handing on to NLua: an interpreter with global get/set,
// DoString and GetFunction; strings pass as UTF-8; script errors raise KopiLua.Lua.LuaException with
// the message on luaState.

namespace LuaInterface {
	public class Lua {
		NLua.Lua lua = new NLua.Lua();
		public KopiLua.Lua.lua_State luaState = new KopiLua.Lua.lua_State();

		public Lua() {
			lua.State.Encoding = System.Text.Encoding.UTF8;
		}

		public object this[string fullPath] {
			get {
				object o = lua[fullPath];
				NLua.LuaFunction f = o as NLua.LuaFunction;
				return f != null ? new LuaFunction(this, f) : o;
			}
			set { lua[fullPath] = value; }
		}

		public object[] DoString(string chunk) {
			try {
				return lua.DoString(chunk);
			}
			catch(NLua.Exceptions.LuaException e) {
				throw raise(e);
			}
		}

		/** null when the name holds no function */
		public LuaFunction GetFunction(string fullPath) {
			return this[fullPath] as LuaFunction;
		}

		internal KopiLua.Lua.LuaException raise(NLua.Exceptions.LuaException e) {
			string message = e.Message;
			if(e.InnerException != null)
				message += ": " + e.InnerException.Message;
			return luaState.raise(message);
		}
	}
}
