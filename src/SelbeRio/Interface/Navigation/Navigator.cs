using SelbeRio.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SelbeRio.Interface.Navigation
{
    /// <summary>
    /// Loads scenes, one at a time: LoadLevel is ignored while a load is under way.
    /// </summary>
    public class Navigator : MonoBehaviour
    {
        static Navigator instance;

        /// <summary>
        /// The scene being loaded; "" when idle.
        /// </summary>
        public string sceneToLoad = "";

        public bool isLoading;

        public static Navigator getInstance()
        {
            if (instance == null)
                instance = ComponentExtensions.NewSingleton<Navigator>();
            return instance;
        }

        public void LoadLevel(string name)
        {
            if (isLoading)
                return;
            sceneToLoad = name;
            isLoading = true;
            SceneManager.LoadSceneAsync(name).completed += loaded;
        }

        void loaded(AsyncOperation operation)
        {
            sceneToLoad = "";
            isLoading = false;
        }
    }
}
