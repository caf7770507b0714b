using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Events
{
    /// <summary>
    /// Lets an animation report its end: the clip's animation event calls raiseDone.
    /// </summary>
    public class ArbitraryEvent : MonoBehaviour
    {
        public event UnityAction<GameObject> Done;

        public void raiseDone()
        {
            if (Done != null)
                Done(gameObject);
        }
    }
}
