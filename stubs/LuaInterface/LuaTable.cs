// Part of the stand-in for the LuaInterface library: a Lua table, handed on to NLua's table.
namespace LuaInterface
{
    public class LuaTable : NLua.LuaTable
    {
        public LuaTable(int reference, NLua.Lua interpreter) : base(reference, interpreter)
        {
        }
    }
}
