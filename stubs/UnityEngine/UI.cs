// Stand-in of the Unity engine: the UI components the game holds (nothing is drawn).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }
}
