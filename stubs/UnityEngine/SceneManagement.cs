// Stand-in of the Unity engine: SceneManager and AsyncOperation (no scene assets: loads only record the active scene).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> onCompleted;
        internal string sceneName;

        public bool isDone { get; private set; }

        public float progress { get; private set; }

        public bool allowSceneActivation { get; set; } = true;

        // A handler added after completion is called at once, as in Unity.
        public event Action<AsyncOperation> completed
        {
            add
            {
                onCompleted += value;
                if (isDone)
                {
                    value(this);
                }
            }
            remove { onCompleted -= value; }
        }

        // Completes when scene activation is allowed; otherwise stays at 0.9, as Unity does.
        internal bool TryComplete()
        {
            if (!allowSceneActivation)
            {
                progress = 0.9f;
                return false;
            }
            SceneManagement.SceneManager.activeScene = sceneName;
            isDone = true;
            progress = 1f;
            try
            {
                onCompleted?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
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
                if (op.TryComplete())
                {
                    loading.Remove(op);
                }
            }
        }
    }
}
