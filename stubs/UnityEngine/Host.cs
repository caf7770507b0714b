// Stand-in of the Unity engine: the host API that plays the Unity player's part (scene, frame loop, devices, log).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<string> log = new List<string>();
        static readonly List<Exception> errors = new List<Exception>();
        internal static bool inFrame;

        public static event Action SceneReset;
        public static event Action<string> Logged;

        public static IReadOnlyList<string> Log
        {
            get { return log; }
        }

        public static IReadOnlyList<Exception> Errors
        {
            get { return errors; }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        // The GameObjects in the scene (not prefab parts, not destroyed), in creation order.
        internal static List<GameObject> SceneObjects()
        {
            return objects.FindAll(go => !go.destroyed && !go.transform.root.gameObject.asset);
        }

        public static void NewScene()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            Scheduler.Clear();
            Time.now = 0;
            Time.frameCount = 0;
            Time.deltaTime = 1f / 60f;
            Input.Reset();
            log.Clear();
            errors.Clear();
            Physics2D.gravity = new Vector2(0f, -9.81f);
            SceneManager.Reset();
            // The generator is reseeded with 0 on every new scene, so random sequences repeat run
            // to run, unlike the Unity player, which seeds it differently at startup and does not
            // reseed on a scene load.
            Random.InitState(0);
            SceneReset?.Invoke();
        }

        public static GameObject MakePrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.asset = true;
            return go;
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            inFrame = true;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            Time.frameCount++;
            Input.NextFrame();
            SceneManager.CompleteLoads();
            bool more = true;
            while (more)
            {
                more = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.live && !b.started)
                    {
                        b.started = true;
                        more = true;
                        Send(b, "Start");
                    }
                }
            }
            // FixedUpdate runs exactly once per Frame call, just before Update and whatever
            // deltaTime is passed, unlike Unity, which runs it zero, one or several times per
            // frame on its own fixed timestep.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            Scheduler.Resume(false);
            Scheduler.FireTimers();
            Broadcast("LateUpdate");
            Scheduler.Resume(true);
            Scheduler.inEndOfFrame = false;
            DestroyDue();
            inFrame = false;
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            double end = Time.now + seconds;
            while (Time.now + 1e-6 < end)
            {
                Frame(deltaTime);
            }
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float deltaTime = 1f / 60f)
        {
            double end = Time.now + maxSeconds;
            while (!condition())
            {
                if (Time.now + 1e-6 >= end)
                {
                    return false;
                }
                Frame(deltaTime);
            }
            return true;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && b.started)
                {
                    Send(b, message);
                }
            }
        }

        // A message (Awake, Update, OnMouseDown...) by name, whatever its access; its exceptions are logged.
        internal static void Send(MonoBehaviour target, string message, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), message, 0) ?? FindMethod(target.GetType(), message, 1);
            if (m != null)
            {
                Call(target, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == parameters)
                        {
                            found = m;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
            {
                toDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
            }
        }

        static void DestroyDue()
        {
            for (int i = 0; i < toDestroy.Count; i++)
            {
                if (toDestroy[i].Value <= Time.now + Scheduler.Epsilon)
                {
                    Object obj = toDestroy[i].Key;
                    toDestroy.RemoveAt(i--);
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            }
            else if (obj is GameObject go)
            {
                List<GameObject> tree = go.Tree();
                foreach (GameObject g in tree)
                {
                    g.dying = true;
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        c.Teardown();
                    }
                }
                go.transform.SetParentRaw(null);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                    }
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                c.Teardown();
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // Input, the device stand-in: seen by Input from the next frame on.
        public static void SetKey(KeyCode key, bool down)
        {
            Input.Set(Input.hostKeys, key, down);
        }

        public static void SetButton(string name, bool down)
        {
            Input.Set(Input.hostButtons, name, down);
        }

        public static void SetAxis(string name, float value)
        {
            Input.hostAxes[name] = value;
        }

        public static void SetMouseButton(int button, bool down)
        {
            Input.Set(Input.hostMouse, button, down);
        }

        internal static Vector3 mousePosition { get; set; }

        public static void PointAt(Vector3 world)
        {
            Camera cam = Camera.main;
            if (cam != null)
            {
                mousePosition = cam.WorldToScreenPoint(world);
            }
        }

        // Pointer on colliders: only to an active object with an enabled Collider2D, to its enabled MonoBehaviours.
        public static bool Click(GameObject target)
        {
            // The target object is named directly and every message is sent within this one call,
            // with no raycast and no frames in between, unlike Unity, which picks the collider
            // under the mouse and spreads Down, Drag and Up over the frames in which the button
            // changes.
            return Pointer(target, "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton");
        }

        public static bool Press(GameObject target)
        {
            return Pointer(target, "OnMouseDown", "OnMouseDrag");
        }

        public static bool Hover(GameObject target)
        {
            return Pointer(target, "OnMouseEnter", "OnMouseOver");
        }

        public static bool Unhover(GameObject target)
        {
            return Pointer(target, "OnMouseExit");
        }

        static bool Pointer(GameObject target, params string[] messages)
        {
            if (ColliderOf(target) == null)
            {
                return false;
            }
            PointAt(target.transform.position);
            foreach (string message in messages)
            {
                foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
                {
                    if (b.enabled && !b.destroyed && target.Live)
                    {
                        Send(b, message);
                    }
                }
            }
            return true;
        }

        // The first enabled Collider2D of an active scene object, or null.
        static Collider2D ColliderOf(GameObject go)
        {
            if (go == null || !go.Live)
            {
                return null;
            }
            foreach (Collider2D c in go.GetComponents<Collider2D>())
            {
                if (c.enabled)
                {
                    return c;
                }
            }
            return null;
        }

        // Contacts, delivered at once to the scripts of both objects.
        public static bool Trigger(GameObject a, GameObject b)
        {
            Collider2D ca = ColliderOf(a), cb = ColliderOf(b);
            if (ca == null || cb == null)
            {
                return false;
            }
            Deliver(a, "OnTriggerEnter2D", cb);
            Deliver(b, "OnTriggerEnter2D", ca);
            return true;
        }

        public static bool Collide(GameObject a, GameObject b)
        {
            Collider2D ca = ColliderOf(a), cb = ColliderOf(b);
            if (ca == null || cb == null)
            {
                return false;
            }
            Deliver(a, "OnCollisionEnter2D", new Collision2D { collider = cb });
            Deliver(b, "OnCollisionEnter2D", new Collision2D { collider = ca });
            return true;
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (!b.destroyed && b.awoken)
                {
                    Send(b, message, arg);
                }
            }
        }

        internal static void Write(string line, Exception e)
        {
            log.Add(line);
            if (e != null)
            {
                errors.Add(e);
            }
            Logged?.Invoke(line);
        }

        public static Sprite BlankSprite(string name)
        {
            return new Sprite { name = name };
        }

        public static AudioClip BlankClip(string name, float seconds = 1f)
        {
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }
    }
}
