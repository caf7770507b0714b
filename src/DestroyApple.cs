using UnityEngine;

/// <summary>
/// Removes a falling apple once it drops below y = -7, off the bottom of the scene.
/// </summary>
public class DestroyApple : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if(transform.position.y <= -7)
        {
            Destroy(gameObject);
        }
    }
}
