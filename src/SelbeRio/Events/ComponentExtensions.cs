using UnityEngine;

namespace SelbeRio.Events
{
    public static class ComponentExtensions
    {
        /// <summary>
        /// The T already on the object, or a new one, so repeated calls share one component.
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject target) where T : Component
        {
            T found = target.GetComponent<T>();
            return found != null ? found : target.AddComponent<T>();
        }

        /// <summary>
        /// A T on its own GameObject that survives scene loads; the framework's singletons are made so.
        /// </summary>
        internal static T NewSingleton<T>() where T : Component
        {
            GameObject holder = new GameObject(typeof(T).Name);
            Object.DontDestroyOnLoad(holder);
            return holder.AddComponent<T>();
        }
    }
}
