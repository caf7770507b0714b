// Stand-in of the Unity engine: Debug, which logs to the host (Host.Log, Host.Errors), not to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Write(message == null ? "Null" : message.ToString(), null);
        }

        public static void LogWarning(object message)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Log(message);
        }

        public static void LogException(Exception exception)
        {
            Host.Write(exception.GetType().Name + ": " + exception.Message, exception);
        }
    }
}
