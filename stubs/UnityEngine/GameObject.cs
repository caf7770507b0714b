// Stand-in of the Unity engine: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;   // the root of a prefab (Host.MakePrefab)
        internal bool dying;   // being destroyed: its scripts are no longer live
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        /// <summary>
        /// Any string can be assigned as a tag here, unlike Unity, where setting a tag that is not
        /// defined in the Tag Manager throws.
        /// </summary>
        public string tag { get; set; }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // In the scene (not a prefab part), not being destroyed, and active: its scripts run.
        internal bool Live
        {
            get { return !destroyed && !dying && activeInHierarchy && !transform.root.gameObject.asset; }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                RefreshTree();
            }
        }

        internal void SetActiveRaw(bool value)
        {
            active = value;
        }

        // This object and all its descendants, parents first.
        internal List<GameObject> Tree()
        {
            List<GameObject> list = new List<GameObject>();
            AddTree(transform, list);
            return list;
        }

        static void AddTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children)
            {
                AddTree(child, list);
            }
        }

        // Runs Awake/OnEnable/OnDisable after the activity of this hierarchy may have changed.
        internal void RefreshTree()
        {
            foreach (GameObject go in Tree())
            {
                foreach (Component c in go.components.ToArray())
                {
                    c.Refresh();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = Attach(type);
            Cloner.FillSerialized(c, c.GetType(), 0);
            c.Refresh();
            return c;
        }

        // A new component of the given type on this object, without messages.
        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Host.behaviours.Add(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Tree())
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    list.AddRange(go.GetComponents<T>());
                }
            }
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.SceneObjects())
            {
                // Only an exact name match counts here, unlike Unity's GameObject.Find, which also
                // treats a name containing '/' as a path through the hierarchy.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Host.SceneObjects())
            {
                // A tag that is not defined yields an empty array in this stub, unlike Unity,
                // which throws a UnityException for an undefined tag.
                if (go.tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
