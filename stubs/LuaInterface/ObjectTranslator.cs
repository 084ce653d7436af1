// Part of the stand-in for the LuaInterface library: reads values off a Lua stack for an NLua interpreter.
using System;

namespace LuaInterface
{
    public class ObjectTranslator
    {
        private readonly NLua.Lua interpreter;

        public ObjectTranslator(NLua.Lua interpreter)
        {
            this.interpreter = interpreter;
        }

        /// <summary>
        /// Takes a registry reference to the function at stackPos, leaving the stack as it was.
        /// </summary>
        public NLua.LuaFunction getFunction(IntPtr luaState, int stackPos)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(luaState);
            state.PushCopy(stackPos);
            return new NLua.LuaFunction(state.Ref(KeraLua.LuaRegistry.Index), interpreter);
        }
    }
}
