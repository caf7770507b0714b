using SelbeRio.Events;
using UnityEngine;

namespace SelbeRio.Common
{
    /// <summary>
    /// The game camera. Sits on the main camera; made there (or on its own object when the scene has
    /// no main camera) on first use.
    /// </summary>
    public class EDUCam : MonoBehaviour
    {
        static EDUCam instance;

        public Camera attachedCamera;

        public static EDUCam Instance
        {
            get
            {
                if (instance == null)
                {
                    Camera main = Camera.main;
                    (main != null ? main.gameObject : new GameObject("EDUCam")).AddComponent<EDUCam>();
                }
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
            attachedCamera = gameObject.GetOrAddComponent<Camera>();
        }
    }
}
