// Stand-in of the Unity engine: the EventSystems namespace, which the game imports (nothing else of it is used).
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
