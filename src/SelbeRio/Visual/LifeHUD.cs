using UnityEngine;

namespace SelbeRio.Visual
{
    /// <summary>
    /// The lives left, one child icon per life.
    /// </summary>
    public class LifeHUD : MonoBehaviour
    {
        /// <summary>
        /// The lives the scene starts with.
        /// </summary>
        public int _currentLifes = 3;

        /// <summary>
        /// Takes one life (never below 0), hides its icon and returns the lives left.
        /// </summary>
        public int decreaseLifes()
        {
            if (_currentLifes > 0)
            {
                _currentLifes--;
                if (_currentLifes < transform.childCount)
                    transform.GetChild(_currentLifes).gameObject.SetActive(false);
            }
            return _currentLifes;
        }
    }
}
