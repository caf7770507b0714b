namespace SelbeRio.Events
{
    /// <summary>
    /// Tipuri de evenimente de tastatura
    /// </summary>
    public enum KeyboardEventType
    {
        UP,
        DOWN,
        PRESSED
    }

    /// <summary>
    /// Tipuri de evenimente de mouse
    /// </summary>
    public enum MouseEventType
    {
        /// <summary>
        /// CLICK is 0, the default for an unset field of this type.
        /// </summary>
        CLICK,
        DOUBLE_CLICK,
        OVER,
        ENTER,
        DOWN,
        PRESSED,
        UP,
        EXIT
    }
}
