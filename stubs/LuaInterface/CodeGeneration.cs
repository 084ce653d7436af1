// Part of the stand-in for the LuaInterface library: wraps a Lua function in a delegate of a given type.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace LuaInterface
{
    public class CodeGeneration
    {
        public static readonly CodeGeneration Instance = new CodeGeneration();

        private static readonly MethodInfo CallMethod = typeof(NLua.LuaFunction).GetMethod("Call", new Type[] { typeof(object[]) });
        private static readonly MethodInfo FirstResultMethod = typeof(CodeGeneration).GetMethod("FirstResult", BindingFlags.NonPublic | BindingFlags.Static);

        private CodeGeneration()
        {
        }

        /// <summary>
        /// The delegate passes its arguments to the function and returns the function's first result
        /// converted to the delegate's return type.
        /// </summary>
        public Delegate GetDelegate(Type delegateType, NLua.LuaFunction luaFunc)
        {
            MethodInfo invoke = delegateType.GetMethod("Invoke");
            ParameterInfo[] parameters = invoke.GetParameters();
            ParameterExpression[] arguments = new ParameterExpression[parameters.Length];
            Expression[] boxed = new Expression[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                arguments[i] = Expression.Parameter(parameters[i].ParameterType, parameters[i].Name);
                boxed[i] = Expression.Convert(arguments[i], typeof(object));
            }
            Expression call = Expression.Call(Expression.Constant(luaFunc), CallMethod, Expression.NewArrayInit(typeof(object), boxed));
            Expression body = call;
            if (invoke.ReturnType != typeof(void))
            {
                body = Expression.Convert(
                    Expression.Call(FirstResultMethod, call, Expression.Constant(invoke.ReturnType, typeof(Type))),
                    invoke.ReturnType);
            }
            return Expression.Lambda(delegateType, body, arguments).Compile();
        }

        private static object FirstResult(object[] results, Type type)
        {
            object value = results != null && results.Length > 0 ? results[0] : null;
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            return Convert.ChangeType(value, type);
        }
    }
}
