/*
 * Turns the Lua function at a given stack position into a delegate of the type fixed at
 * construction, reading it through the translator and building it with the shared code generator.
 */
using System;
using LuaInterface;
using System.Reflection.Emit;

namespace LuaInterface
{
    class DelegateGenerator
    {
        ObjectTranslator translator;
        Type delegateType;

        public DelegateGenerator(ObjectTranslator translator, Type delegateType)
        {
            this.translator = translator;
            this.delegateType = delegateType;
        }

        public Object extractGenerated(IntPtr luaState, int stackPos)
        {
            return CodeGeneration.Instance.GetDelegate(delegateType, translator.getFunction(luaState, stackPos));
        }

    }
}
