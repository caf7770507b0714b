using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Events
{
    /// <summary>
    /// Raises MouseEvent with the GameObject it sits on.
    /// </summary>
    public class MouseEventSystem : Event
    {
        public event UnityAction<GameObject, MouseEventType> MouseEvent;

        protected override void raise(MouseEventType type)
        {
            if (MouseEvent != null)
                MouseEvent(gameObject, type);
        }
    }
}
