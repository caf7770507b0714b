using UnityEngine;

namespace SelbeRio.Events
{
    /// <summary>
    /// Global mouse settings: captureMouseMouveEvents lets the ENTER, OVER and EXIT events through.
    /// </summary>
    public class MouseEventProccessor : MonoBehaviour
    {
        static MouseEventProccessor instance;

        public bool captureMouseMouveEvents;

        public static MouseEventProccessor Instance
        {
            get
            {
                if (instance == null)
                    instance = ComponentExtensions.NewSingleton<MouseEventProccessor>();
                return instance;
            }
        }
    }
}
