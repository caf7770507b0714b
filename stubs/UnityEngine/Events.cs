// Stand-in of the Unity engine: UnityAction delegates and UnityEvent (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Runtime listeners are not serialized, so a copy made by Instantiate starts without them.
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        List<UnityAction> listeners;

        List<UnityAction> Listeners
        {
            get { return listeners ?? (listeners = new List<UnityAction>()); }
        }

        public void AddListener(UnityAction call)
        {
            Listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray())
            {
                call();
            }
        }
    }
}
