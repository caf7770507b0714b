// Stand-in of DOTween: the scene component holding one tween, which the scene (a test) makes and assigns.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        Tween held;

        // The tween this component plays; assigning it gives it this component's id (when one is set).
        public Tween tween
        {
            get { return held; }
            set
            {
                held = value;
                if (value != null && !string.IsNullOrEmpty(id))
                {
                    value.SetId(id);
                }
            }
        }

        public void DOPlay()
        {
            if (held != null)
            {
                held.Play();
            }
        }

        public void DOPause()
        {
            if (held != null)
            {
                held.Pause();
            }
        }
    }
}
