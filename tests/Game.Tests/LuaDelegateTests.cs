/*
 * Turns a Lua function into the game's HeroBasePropertyUpdateDele through LuaInterface's
 * DelegateGenerator, invokes it, then reads the global it set.
 */
using LuaInterface;
using Xunit;

// The README's LuaInterface example, as written there.
public class LuaDelegateTests
{
    [Fact]
    public void ALuaFunctionRunsAsOneOfTheGamesDelegates()
    {
        NLua.Lua lua = new NLua.Lua();
        lua.DoString("function onLevel(kind, old, new) gained = new - old end");
        lua.State.GetGlobal("onLevel");
        DelegateGenerator generator = new DelegateGenerator(new ObjectTranslator(lua), typeof(HeroBasePropertyUpdateDele));
        HeroBasePropertyUpdateDele onLevel = (HeroBasePropertyUpdateDele)generator.extractGenerated(lua.State.Handle, -1);
        onLevel(HeroBasePropertyUpdateType.Level, 3, 5);

        // The function stores new − old = 5 − 3 = 2 in gained.
        Assert.Equal(2, System.Convert.ToInt32(lua["gained"]));
    }
}
