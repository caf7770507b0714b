// Stand-in of the Unity engine: UnityEngine.Object, the base of every engine object and asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int instanceId = ++lastId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Host.ScheduleDestroy(obj, t);
        }

        // Nothing is unloaded here (scene loads destroy nothing), so this only has to exist.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Clone(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            // Only components are searched, so asking for GameObject gives an empty array here,
            // while Unity returns the active GameObjects.
            foreach (GameObject go in Host.SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t && !c.destroyed)
                        {
                            found.Add(t);
                        }
                    }
                }
            }
            return found.ToArray();
        }
    }

    // Instantiate's copy of a hierarchy, and the scene's filling of a new component's serialized fields.
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original is Component oc ? oc.gameObject : null);
            // Anything that is neither a GameObject nor a component throws here, while Unity's
            // Instantiate also clones other Objects such as ScriptableObject assets.
            if (original == null || source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or component.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source.transform, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, c.GetType(), map);
                }
            }
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            t.position = position ?? source.transform.position;
            t.rotation = rotation ?? source.transform.rotation;
            copy.RefreshTree();
            return (T)map[original];
        }

        static GameObject CopyTree(Transform source, Dictionary<object, object> map)
        {
            GameObject src = source.gameObject;
            GameObject go = new GameObject(src.name);
            map[src] = go;
            map[source] = go.transform;
            go.tag = src.tag;
            go.SetActiveRaw(src.activeSelf);
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            go.transform.localScale = source.localScale;
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                {
                    Component made = go.Attach(c.GetType());
                    if (c is Behaviour b)
                    {
                        ((Behaviour)made).isEnabled = b.isEnabled;
                    }
                    map[c] = made;
                }
            }
            foreach (Transform child in source.children)
            {
                CopyTree(child, map).transform.SetParentRaw(go.transform);
            }
            return go;
        }

        // The declared types whose fields are serialized: up to the engine's own bases.
        static bool HasFields(Type t)
        {
            return t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component);
        }

        // Serialized fields (every field of the engine's own classes but [NonSerialized] ones) copied, references re-pointed into the copy.
        static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; HasFields(t); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (engine && !f.IsNotSerialized || IsSerialized(f))
                    {
                        f.SetValue(target, Copy(f.GetValue(source), map));
                    }
                }
            }
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(Copy(a.GetValue(i), map), i);
                }
                return copy;
            }
            if (IsList(type))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            if (IsSerializableClass(type))
            {
                object copy = New(type);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }

        // Null serialized fields filled as a scene would: empty lists and arrays, "", new [Serializable] objects.
        internal static void FillSerialized(object target, Type type, int depth)
        {
            for (Type t = type; HasFields(t) && depth < 8; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f))
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    object value = f.GetValue(target);
                    if (value == null && ft == typeof(string))
                    {
                        f.SetValue(target, "");
                    }
                    else if (value == null && ft.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (value == null && IsList(ft))
                    {
                        f.SetValue(target, Activator.CreateInstance(ft));
                    }
                    else if (IsSerializableClass(ft))
                    {
                        if (value == null)
                        {
                            value = New(ft);
                            f.SetValue(target, value);
                        }
                        FillSerialized(value, ft, depth + 1);
                    }
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized
                && IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            // Nested collections such as int[][] or List<List<int>> pass these checks, though
            // Unity does not serialize a collection of collections.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            // Any struct counts as serializable here, while Unity serializes only primitives,
            // enums, its own built-in structs such as Vector3, and custom structs marked
            // [Serializable].
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t);
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
                && (t.Attributes & TypeAttributes.Serializable) != 0 && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static object New(Type t)
        {
            return t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
