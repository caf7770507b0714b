// Stand-in of the Unity engine: Input (the state the host sets, seen from the next frame on) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> hostButtons = new HashSet<string>();
        internal static readonly HashSet<int> hostMouse = new HashSet<int>();
        internal static readonly Dictionary<string, float> hostAxes = new Dictionary<string, float>();
        static readonly HashSet<object> now = new HashSet<object>();
        static readonly HashSet<object> before = new HashSet<object>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Set<T>(HashSet<T> set, T item, bool down)
        {
            if (down)
            {
                set.Add(item);
            }
            else
            {
                set.Remove(item);
            }
        }

        internal static void Reset()
        {
            hostKeys.Clear();
            hostButtons.Clear();
            hostMouse.Clear();
            hostAxes.Clear();
            now.Clear();
            before.Clear();
            axes.Clear();
            Host.mousePosition = Vector3.zero;
        }

        // Takes the host's state for the new frame; the previous frame's state gives the Down/Up edges.
        internal static void NextFrame()
        {
            before.Clear();
            before.UnionWith(now);
            now.Clear();
            foreach (KeyCode k in hostKeys)
            {
                now.Add(k);
            }
            foreach (string b in hostButtons)
            {
                now.Add("button " + b);
            }
            foreach (int m in hostMouse)
            {
                now.Add("mouse " + m);
            }
            axes.Clear();
            foreach (KeyValuePair<string, float> a in hostAxes)
            {
                axes[a.Key] = a.Value;
            }
        }

        static bool Held(object id)
        {
            return now.Contains(id);
        }

        static bool Pressed(object id)
        {
            return now.Contains(id) && !before.Contains(id);
        }

        static bool Released(object id)
        {
            return !now.Contains(id) && before.Contains(id);
        }

        public static bool GetKey(KeyCode key)
        {
            return Held(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Pressed(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Released(key);
        }

        public static bool GetButton(string buttonName)
        {
            return Held("button " + buttonName);
        }

        /// <summary>
        /// A button name that was never set simply reads as false here, unlike Unity, which throws
        /// an ArgumentException for a button not defined in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            return Pressed("button " + buttonName);
        }

        public static bool GetMouseButton(int button)
        {
            return Held("mouse " + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Pressed("mouse " + button);
        }

        /// <summary>
        /// An axis the host never set reads as 0 here, and a set value is returned raw, unlike
        /// Unity, which throws for an axis not defined in the Input Manager and applies the axis's
        /// sensitivity, gravity and dead zone.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static Vector3 mousePosition
        {
            get { return Host.mousePosition; }
        }
    }

    // The keys the scripts name, with Unity's values.
    public enum KeyCode
    {
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftControl = 306
    }
}
