using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Interface
{
    /// <summary>
    /// Interfata pentru ecranul de incarcare dintre scene
    /// </summary>
    public interface ILoadingScreen
    {
        /// <summary>
        /// Raised when a fade finishes, passing the screen itself and an int.
        /// </summary>
        event UnityAction<ILoadingScreen, int> FadeDone;

        void startFadeIn();

        /// <summary>
        /// Receives the AsyncOperation of the pending scene load.
        /// </summary>
        void startFadeOut(AsyncOperation op);

        float getDuration();

        void forceVisible(bool visible);
    }
}
