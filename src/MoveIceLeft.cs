/*
 * Slides this object left at speed units per second and destroys it once its x reaches -20.
 */
using UnityEngine;
using DG.Tweening;

public class MoveIceLeft : MonoBehaviour
{
    public float speed;

    void Update()
    {
        transform.Translate(Vector3.left * speed * Time.deltaTime);
        if(transform.position.x <= -20.0f)
        {
            Destroy(gameObject);
        }
    }
}
