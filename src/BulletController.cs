using SelbeRio.Events;
using UnityEngine;

/// <summary>
/// A falling rain or snow drop that stops on its first hit and removes itself shortly after.
/// </summary>
public class BulletController : MonoBehaviour
{
    public Rigidbody2D thisRigidBody2D;
    ColliderEventSystem thisColliderEventSystem;

    // Use this for initialization
    void Start()
    {
        thisColliderEventSystem = gameObject.GetOrAddComponent<ColliderEventSystem>();
        thisColliderEventSystem.ColliderEntered += BulletColliderEntered;
        // Removes the drop after 2 s even if it never hits anything.
        Destroy(gameObject, 2.0f);     // Failsafe
    }

    void BulletColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Normally no need but just in case if it collides 2 or more times somehow
        thisColliderEventSystem.ColliderEntered -= BulletColliderEntered;
        // Freezes the drop where it hit so it does not bounce before it is destroyed.
        thisRigidBody2D.isKinematic = true;
        thisRigidBody2D.velocity = Vector2.zero;
        thisRigidBody2D.angularVelocity = 0.0f;
        Destroy(gameObject, 0.3f);
    }
}
