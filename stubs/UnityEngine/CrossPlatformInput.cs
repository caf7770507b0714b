// Stand-in of the Unity engine's standard assets: cross-platform input hands on to Input (set by the host).
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name)
        {
            return Input.GetButtonDown(name);
        }

        public static float GetAxis(string name)
        {
            return Input.GetAxis(name);
        }
    }
}
