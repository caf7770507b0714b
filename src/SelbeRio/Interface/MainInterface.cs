using SelbeRio.Events;
using UnityEngine;

namespace SelbeRio.Interface
{
    /// <summary>
    /// The menu.
    /// </summary>
    public class MainInterface : MonoBehaviour
    {
        /// <summary>
        /// Whether the full game was bought; no store exists here, so it stays false.
        /// </summary>
        public static bool ownsGame;

        public GameObject buyBox;

        public void showBuyBox(GameObject target, MouseEventType type)
        {
            buyBox.SetActive(true);
        }
    }
}
