// Part of the stand-in for the Unity engine: a node of the scene holding components; activation drives the script lifecycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // False for prefab templates (loaded from bundles / Resources) and for clones under construction:
        // such objects take no part in the frame loop and get no Awake/OnEnable.
        internal bool m_InWorld;

        /// <summary>
        /// Any int is stored as it is, while Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public string tag { get; set; }
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool inWorld)
        {
            this.name = name;
            tag = "Untagged";
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inWorld)
            {
                m_InWorld = true;
                FrameLoop.s_Objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            ApplyActivation(was);
        }

        // Runs Awake/OnEnable or OnDisable for the subtree when its activity in the hierarchy changed.
        internal void ApplyActivation(bool wasActiveInHierarchy)
        {
            if (!m_InWorld || m_Destroyed)
            {
                return;
            }
            bool now = activeInHierarchy;
            if (now && !wasActiveInHierarchy)
            {
                OnActivated();
            }
            else if (!now && wasActiveInHierarchy)
            {
                OnDeactivated();
            }
        }

        internal void OnActivated()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (m_Destroyed || !activeInHierarchy)
                {
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    mb.Activate();
                }
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                GameObject go = child.m_GameObject;
                if (!go.m_Destroyed && go.m_ActiveSelf && ReferenceEquals(child.m_Parent, m_Transform) && activeInHierarchy)
                {
                    go.OnActivated();
                }
            }
        }

        internal void OnDeactivated()
        {
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    mb.Deactivate();
                }
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                GameObject go = child.m_GameObject;
                if (!go.m_Destroyed && go.m_ActiveSelf)
                {
                    go.OnDeactivated();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Adds the types named by [RequireComponent] first when missing; a script on an active object gets Awake and OnEnable at once.
        public Component AddComponent(Type componentType)
        {
            if (componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType.Name);
                return null;
            }
            // [DisallowMultipleComponent] is never checked and neither is an existing Transform,
            // so a second copy is always attached here, while Unity refuses to add it.
            AddRequired(componentType);
            Component c = AttachNew(componentType);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && m_InWorld && activeInHierarchy)
            {
                mb.Activate();
            }
            return c;
        }

        internal void AddRequired(Type componentType)
        {
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null)
                {
                    AddComponent(rc.m_Type0);
                }
            }
        }

        // Creates and attaches a component without running any script message.
        internal Component AttachNew(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                if (ReferenceEquals(m_Components[i], c))
                {
                    m_Components.RemoveAt(i);
                    return;
                }
            }
        }

        public T GetComponent<T>()
        {
            object c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // Matches the name of the component's class or of one of its base classes.
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.m_Destroyed)
                {
                    continue;
                }
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            Collect(type, result);
            return result.ToArray();
        }

        private void Collect(Type type, List<Component> result)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    result.Add(c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            object c = GetComponentInChildren(typeof(T));
            return c == null ? default(T) : (T)c;
        }

        // Depth first over this object and its descendants that are active in the hierarchy.
        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type, false);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            if (includeInactive || activeInHierarchy)
            {
                CollectInChildren(type, includeInactive, result);
            }
            return result.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            Collect(type, result);
            foreach (Transform child in m_Transform.m_Children)
            {
                if (!child.m_Destroyed && (includeInactive || child.m_GameObject.m_ActiveSelf))
                {
                    child.m_GameObject.CollectInChildren(type, includeInactive, result);
                }
            }
        }

        private static T[] Cast<T>(Component[] components)
        {
            T[] result = new T[components.Length];
            for (int i = 0; i < components.Length; i++)
            {
                result[i] = (T)(object)components[i];
            }
            return result;
        }

        // Finds an active object by name, or by path "a/b/c" (a leading "/" anchors the path at a root object).
        public static GameObject Find(string name)
        {
            bool absolute = name.StartsWith("/");
            string[] parts = (absolute ? name.Substring(1) : name).Split('/');
            foreach (GameObject go in FrameLoop.s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.m_Transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.m_GameObject.name == parts[i]; i--)
                {
                    t = t.m_Parent;
                }
                if (i < 0 && (!absolute || t == null))
                {
                    return go;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method of that name (with the value, or without arguments) on every script of this object.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Report(Deliver(methodName, value), methodName, options);
        }

        private static void Report(bool received, string methodName, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Messages are not sent to inactive objects.
        private bool Deliver(string methodName, object value)
        {
            if (m_Destroyed || !activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    received |= ScriptMethods.SendTo(mb, methodName, value);
                }
            }
            return received;
        }

        // OnDisable for the active subtree, then OnDestroy for every awoken script; detaches from the parent.
        internal override void DestroyNow()
        {
            if (m_InWorld && activeInHierarchy)
            {
                OnDeactivated();
            }
            DestroyTree();
            Transform parent = m_Transform.m_Parent;
            if (parent != null)
            {
                parent.RemoveChild(m_Transform);
                m_Transform.m_Parent = null;
            }
        }

        private void DestroyTree()
        {
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    mb.Teardown();
                }
                c.m_Destroyed = true;
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (!child.m_GameObject.m_Destroyed)
                {
                    child.m_GameObject.DestroyTree();
                }
            }
            m_Destroyed = true;
        }
    }
}
