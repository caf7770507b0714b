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

        public static bool GetButtonDown(string buttonName)
        {
            return Pressed("button " + buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return Released("button " + buttonName);
        }

        public static bool GetMouseButton(int button)
        {
            return Held("mouse " + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Pressed("mouse " + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return Released("mouse " + button);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        public static Vector3 mousePosition
        {
            get { return Host.mousePosition; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Exclaim = 33,
        DoubleQuote = 34,
        Hash = 35,
        Dollar = 36,
        Ampersand = 38,
        Quote = 39,
        LeftParen = 40,
        RightParen = 41,
        Asterisk = 42,
        Plus = 43,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58,
        Semicolon = 59,
        Less = 60,
        Equals = 61,
        Greater = 62,
        Question = 63,
        At = 64,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        Caret = 94,
        Underscore = 95,
        BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300,
        CapsLock = 301,
        ScrollLock = 302,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        RightCommand = 309,
        LeftCommand = 310,
        LeftWindows = 311,
        RightWindows = 312,
        AltGr = 313,
        Help = 315,
        Print = 316,
        SysReq = 317,
        Break = 318,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
