using UnityEngine;

namespace SelbeRio.Visual
{
    public static class Geom
    {
        /// <summary>
        /// Puts obj at from and sends its Rigidbody2D towards to at speed units per second.
        /// </summary>
        public static void launchObj(GameObject obj, Vector3 from, Vector3 to, float speed)
        {
            obj.transform.position = from;
            obj.GetComponent<Rigidbody2D>().velocity = (to - from).normalized * speed;
        }
    }
}
