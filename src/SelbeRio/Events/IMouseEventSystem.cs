namespace SelbeRio.Events
{
    /// <summary>
    /// Interfata pentru un sistem care primeste si distribuie evenimente de mouse.
    /// </summary>
    public interface IMouseEventSystem
    {
        bool entered { get; set; }

        bool canProces { get; }

        /// <summary>
        /// Every MouseEventType arrives here, not only CLICK, so handlers filter on type.
        /// </summary>
        void dispatchMouse(MouseEventType type);
    }
}
