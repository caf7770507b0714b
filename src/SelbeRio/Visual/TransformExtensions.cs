using UnityEngine;

namespace SelbeRio.Visual
{
    /// <summary>
    /// Rotation about z only, as 2D objects turn; 0 degrees faces right (+x).
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary>
        /// The rotation that faces target: z in degrees, 0 to 360.
        /// </summary>
        public static Vector3 GetLookRotaion2D(this Transform transform, Vector3 target)
        {
            Vector3 direction = target - transform.position;
            float z = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            return new Vector3(0f, 0f, z < 0f ? z + 360f : z);
        }

        public static void set2DRotation(this Transform transform, float z)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, z);
        }

        public static void LookAt2D(this Transform transform, Transform target)
        {
            transform.set2DRotation(transform.GetLookRotaion2D(target.position).z);
        }
    }
}
