using SelbeRio.Visual;
using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Events
{
    /// <summary>
    /// Raises MouseEvent with the T on the same GameObject.
    /// </summary>
    public class GenericMouseEvent<T> : Event where T : Component
    {
        public event UnityAction<T, MouseEventType> MouseEvent;

        protected override void raise(MouseEventType type)
        {
            if (MouseEvent != null)
                MouseEvent(GetComponent<T>(), type);
        }
    }

    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
    }
}
