/*
 * Each frame while canMove is on, sums the held arrow keys into a direction and moves the object
 * along it by speed units per second.
 */
using UnityEngine;

namespace SelbeRio.Characters
{
    /// <summary>
    /// Moves its object with the arrow keys while canMove is on.
    /// </summary>
    public class ArrowKeyMover : MonoBehaviour
    {
        public float speed = 5f;
        public bool canMove = true;

        void Update()
        {
            if (!canMove)
                return;
            Vector3 direction = Vector3.zero;
            if (Input.GetKey(KeyCode.LeftArrow))
                direction.x -= 1f;
            if (Input.GetKey(KeyCode.RightArrow))
                direction.x += 1f;
            if (Input.GetKey(KeyCode.UpArrow))
                direction.y += 1f;
            if (Input.GetKey(KeyCode.DownArrow))
                direction.y -= 1f;
            // Opposite keys cancel out, and a diagonal is not normalized, so it moves about 1.41
            // times as fast; Translate uses the object's local axes.
            transform.Translate(direction * speed * Time.deltaTime);
        }
    }
}
