// Stand-in of the Unity engine: Time, advanced by the host's frame loop.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime { get; internal set; } = 1f / 60f;

        public static int frameCount { get; internal set; }
    }
}
