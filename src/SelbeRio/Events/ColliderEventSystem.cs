/*
 * Forwards Unity's 2D collision-enter and trigger-enter messages to subscribers, passing this
 * component so one handler can serve several sources.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Events
{
    /// <summary>
    /// Solid collisions raise ColliderEntered, triggers raise TriggerEntered, each with the other collider.
    /// </summary>
    public class ColliderEventSystem : MonoBehaviour
    {
        public event UnityAction<ColliderEventSystem, Collider2D> ColliderEntered;
        public event UnityAction<ColliderEventSystem, Collider2D> TriggerEntered;

        void OnCollisionEnter2D(Collision2D collision)
        {
            // With no subscribers nothing is raised; collision.collider is the other object's
            // collider, the same kind of argument the trigger event passes.
            if (ColliderEntered != null)
                ColliderEntered(this, collision.collider);
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (TriggerEntered != null)
                TriggerEntered(this, other);
        }
    }
}
