using UnityEngine;

namespace SelbeRio.Events
{
    /// <summary>
    /// Base of the mouse event components: turns the pointer messages that Unity sends to the object's
    /// collider into MouseEventType events. A disabled component raises nothing; ENTER, OVER and EXIT
    /// pass only while MouseEventProccessor.Instance.captureMouseMouveEvents is on.
    /// </summary>
    public abstract class Event : MonoBehaviour, IMouseEventSystem
    {
        public bool entered { get; set; }

        public bool canProces
        {
            get { return enabled; }
        }

        void OnMouseDown()
        {
            dispatchMouse(MouseEventType.DOWN);
        }

        void OnMouseDrag()
        {
            dispatchMouse(MouseEventType.PRESSED);
        }

        void OnMouseUp()
        {
            dispatchMouse(MouseEventType.UP);
        }

        void OnMouseUpAsButton()
        {
            dispatchMouse(MouseEventType.CLICK);
        }

        void OnMouseEnter()
        {
            entered = true;
            dispatchMove(MouseEventType.ENTER);
        }

        void OnMouseOver()
        {
            dispatchMove(MouseEventType.OVER);
        }

        void OnMouseExit()
        {
            entered = false;
            dispatchMove(MouseEventType.EXIT);
        }

        void dispatchMove(MouseEventType type)
        {
            if (MouseEventProccessor.Instance.captureMouseMouveEvents)
                dispatchMouse(type);
        }

        public void dispatchMouse(MouseEventType type)
        {
            if (canProces)
                raise(type);
        }

        protected abstract void raise(MouseEventType type);
    }
}
