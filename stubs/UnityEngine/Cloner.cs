// Part of the stand-in for the Unity engine: Object.Instantiate. Copies a GameObject tree with its components; each
// component gets the original's serialized fields, as Unity's: the public and [SerializeField] instance fields (not
// [NonSerialized]): values, strings, engine-object references (remapped when they point into the copied tree, kept
// otherwise), and deep copies of arrays, List<T> and [Serializable] classes of the game. Other fields, and other
// references (dictionaries, delegates, plain classes, arrays and lists of plain classes), keep the value the copy's
// constructor gave.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component component = original as Component;
            GameObject source = component != null ? component.m_GameObject : original as GameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> originals = new List<Component>();
            GameObject clone = CopyTree(source, null, map, originals);
            clone.name = source.name + "(Clone)";
            foreach (Component c in originals)
            {
                CopyFields(c, (Component)map[c], map);
            }
            if (place)
            {
                clone.m_Transform.m_LocalPosition = position;
                clone.m_Transform.m_LocalRotation = rotation;
            }
            EnterWorld(clone);
            if (clone.activeInHierarchy)
            {
                clone.OnActivated();
            }
            return component != null ? (Object)map[component] : clone;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> originals)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.isStatic = source.isStatic;
            Transform st = source.m_Transform;
            Transform ct = copy.m_Transform;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            if (parent != null)
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
            }
            map[source] = copy;
            map[st] = ct;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                map[c] = copy.AttachNew(c.GetType());
                originals.Add(c);
            }
            foreach (Transform child in st.m_Children)
            {
                if (!child.m_Destroyed)
                {
                    CopyTree(child.m_GameObject, ct, map, originals);
                }
            }
            return copy;
        }

        private static void EnterWorld(GameObject go)
        {
            go.m_InWorld = true;
            FrameLoop.s_Objects.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                EnterWorld(child.m_GameObject);
            }
        }

        // The fields declared below the engine's Component/Behaviour/MonoBehaviour, plus enabled.
        private static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
        {
            Behaviour behaviour = source as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)copy).m_Enabled = behaviour.m_Enabled;
            }
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                CopyDeclaredFields(t, source, copy, map);
            }
        }

        private static void CopyDeclaredFields(Type t, object source, object copy, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in t.GetFields(Declared))
            {
                // Readonly fields pass this test and are set through reflection. Unity serializes
                // no readonly field, so in Unity the clone keeps its constructor's value for them.
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized)
                {
                    continue;
                }
                object value;
                if (TryCopy(f.GetValue(source), map, out value))
                {
                    f.SetValue(copy, value);
                }
            }
        }

        private static bool TryCopy(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null || value is string)
            {
                return true;
            }
            Object o = value as Object;
            if (o != null)
            {
                object mapped;
                if (map.TryGetValue(o, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return true;
            }
            if ((type.IsArray && type.GetArrayRank() == 1 && !Serialized(type.GetElementType()))
                || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && !Serialized(type.GetGenericArguments()[0])))
            {
                // Unity serializes no array or list of a plain (not [Serializable]) class of the game.
                return false;
            }
            // An element that TryCopy cannot copy goes into the new array as the same object. So
            // an array such as object[], or a jagged array, is copied here with shared or deeply
            // copied elements, and nested lists are copied the same way. Unity serializes none of
            // these and leaves the clone's field at its constructor value.
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    array.SetValue(TryCopy(source.GetValue(i), map, out item) ? item : source.GetValue(i), i);
                }
                result = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    object item;
                    list.Add(TryCopy(element, map, out item) ? item : element);
                }
                result = list;
                return true;
            }
            if (!IsGameType(type))
            {
                // Engine and framework values (Vector3, Color, ...) copy as they are; their reference types do not.
                return type.IsValueType;
            }
            // A struct of the game is copied here even without [Serializable]. Unity serializes
            // only [Serializable] structs, so in Unity the clone's field keeps its default.
            if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
            {
                object mapped;
                // Through map, two fields that held the same [Serializable] object end up pointing
                // to one shared copy. Unity's serializer, without [SerializeReference], gives each
                // field its own copy.
                if (!type.IsValueType && map.TryGetValue(value, out mapped))
                {
                    result = mapped;
                    return true;
                }
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                if (!type.IsValueType)
                {
                    map[value] = copy;
                }
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    CopyDeclaredFields(t, value, copy, map);
                }
                result = copy;
                return true;
            }
            return false;
        }

        // False for a plain class of the game (neither an engine object nor [Serializable]).
        private static bool Serialized(Type type)
        {
            return !IsGameType(type) || type.IsValueType || typeof(Object).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        // A type of the game (or another non-framework, non-engine assembly).
        private static bool IsGameType(Type type)
        {
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            string assembly = type.Assembly.GetName().Name;
            return assembly != "UnityEngine" && assembly != "mscorlib" && assembly != "netstandard"
                && !assembly.StartsWith("System") && !assembly.StartsWith("Microsoft");
        }
    }
}
