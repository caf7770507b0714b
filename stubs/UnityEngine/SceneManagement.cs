// Stand-in of the Unity engine: SceneManager and AsyncOperation (no scene assets: loads only record the active scene).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            SceneManagement.SceneManager.activeScene = sceneName;
            try
            {
                completed?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeScene = "";
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        internal static void Reset()
        {
            activeScene = "";
            loading.Clear();
        }

        public static void LoadScene(string sceneName)
        {
            // The active scene changes at once here, while in Unity a LoadScene call takes effect
            // in the next frame, so the old scene stays active until then.
            activeScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            loading.Add(op);
            return op;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        // At the start of each frame: the loads started before it complete.
        internal static void CompleteLoads()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                op.Complete();
                loading.Remove(op);
            }
        }
    }
}
