using UnityEngine;

namespace SelbeRio.Visual
{
    /// <summary>
    /// A progress bar: its x scale follows precentage (0 to 100).
    /// </summary>
    public class ScalingBar : MonoBehaviour
    {
        float current;

        public float precentage
        {
            get { return current; }
            set
            {
                current = Mathf.Clamp(value, 0f, 100f);
                Vector3 scale = transform.localScale;
                scale.x = current / 100f;
                transform.localScale = scale;
            }
        }
    }
}
