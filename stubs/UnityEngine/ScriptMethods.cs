// Part of the stand-in for the Unity engine: finds script methods by name (public or not, cached per type) and calls them, logging their exceptions as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ScriptMethods
    {
        internal sealed class Lifecycle
        {
            public MethodInfo Awake;
            public MethodInfo OnEnable;
            public MethodInfo Start;
            public MethodInfo FixedUpdate;
            public MethodInfo Update;
            public MethodInfo LateUpdate;
            public MethodInfo OnGUI;
            public MethodInfo OnDisable;
            public MethodInfo OnDestroy;
            public MethodInfo OnApplicationQuit;
        }

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, Lifecycle> s_Lifecycles = new Dictionary<Type, Lifecycle>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Named = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        internal static Lifecycle Get(Type type)
        {
            Lifecycle l;
            if (!s_Lifecycles.TryGetValue(type, out l))
            {
                l = new Lifecycle();
                l.Awake = NoArgs(type, "Awake");
                l.OnEnable = NoArgs(type, "OnEnable");
                l.Start = NoArgs(type, "Start");
                l.FixedUpdate = NoArgs(type, "FixedUpdate");
                l.Update = NoArgs(type, "Update");
                l.LateUpdate = NoArgs(type, "LateUpdate");
                l.OnGUI = NoArgs(type, "OnGUI");
                l.OnDisable = NoArgs(type, "OnDisable");
                l.OnDestroy = NoArgs(type, "OnDestroy");
                l.OnApplicationQuit = NoArgs(type, "OnApplicationQuit");
                s_Lifecycles[type] = l;
            }
            return l;
        }

        private static MethodInfo NoArgs(Type type, string name)
        {
            foreach (MethodInfo m in Named(type, name))
            {
                if (m.GetParameters().Length == 0)
                {
                    return m;
                }
            }
            return null;
        }

        // Methods of that name declared by the script class and its bases below MonoBehaviour, most derived first.
        internal static MethodInfo[] Named(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Named.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_Named[type] = byName;
            }
            MethodInfo[] methods;
            if (!byName.TryGetValue(name, out methods))
            {
                List<MethodInfo> found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Declared))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition)
                        {
                            found.Add(m);
                        }
                    }
                }
                methods = found.ToArray();
                byName[name] = methods;
            }
            return methods;
        }

        internal static object Call(MonoBehaviour target, MethodInfo method)
        {
            return method == null ? null : Call(target, method, new object[0]);
        }

        private static object Call(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // A one-parameter method taking the value, else a method without parameters; false when there is none.
        internal static bool TryCall(MonoBehaviour target, string name, object value, out object result)
        {
            MethodInfo[] methods = Named(target.GetType(), name);
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value))
                {
                    result = Call(target, m, new object[] { value });
                    return true;
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    result = Call(target, m, new object[0]);
                    return true;
                }
            }
            if (value == null)
            {
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1)
                    {
                        Type pt = ps[0].ParameterType;
                        result = Call(target, m, new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null });
                        return true;
                    }
                }
            }
            result = null;
            return false;
        }

        internal static bool SendTo(MonoBehaviour target, string name, object value)
        {
            object result;
            return TryCall(target, name, value, out result);
        }
    }
}
