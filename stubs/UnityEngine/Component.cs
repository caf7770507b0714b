// Stand-in of the Unity engine: Component, Behaviour and MonoBehaviour.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject == null ? base.name : gameObject.name; }
            set { gameObject.name = value; }
        }

        /// <summary>
        /// This property is read-only here, whereas Unity's Component.tag can also be set.
        /// </summary>
        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        // Brings the scripts' state (Awake, OnEnable, OnDisable) in line with the object's.
        internal virtual void Refresh()
        {
        }

        // Before the component goes away: OnDisable, OnDestroy, and its coroutines and timers stop.
        internal virtual void Teardown()
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Refresh();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool live;   // OnEnable delivered, OnDisable not yet

        internal override void Refresh()
        {
            if (gameObject == null || destroyed)
            {
                return;
            }
            if (gameObject.Live && !awoken)
            {
                awoken = true;
                Host.Send(this, "Awake");
            }
            bool active = gameObject.Live;
            bool on = active && awoken && isEnabled;
            if (on != live)
            {
                live = on;
                Host.Send(this, on ? "OnEnable" : "OnDisable");
            }
            if (!active)
            {
                Scheduler.StopCoroutines(this);
            }
        }

        internal override void Teardown()
        {
            if (live)
            {
                live = false;
                Host.Send(this, "OnDisable");
            }
            if (awoken)
            {
                Host.Send(this, "OnDestroy");
            }
            Scheduler.StopCoroutines(this);
            Scheduler.CancelInvoke(this);
            Host.behaviours.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (gameObject == null || !gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (gameObject == null ? "" : name) + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Scheduler.Stop(routine);
        }

        public void StopAllCoroutines()
        {
            Scheduler.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Scheduler.Invoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scheduler.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Scheduler.CancelInvoke(this);
        }
    }
}
