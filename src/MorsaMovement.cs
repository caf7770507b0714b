/*
 * Walks the walrus left at speed each frame while dirRight is set, and turns it at two points. A
 * trigger named with pointA turns it 180 degrees about y, and one named with pointB resets its
 * rotation. Each turn leaves only the other point's collider enabled.
 */
using UnityEngine;
using SelbeRio.Events;

public class MorsaMovement : MonoBehaviour {

    public GameObject[] points;
    public bool dirRight = true;
    public float speed = 2f;

    // Use this for initialization
    void Start ()
    {
        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ReturnMorse;
    }

    void ReturnMorse(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("pointA"))
        {
            transform.Rotate(0, 180, 0);
            points[0].GetComponent<BoxCollider2D>().enabled = false;
            points[1].GetComponent<BoxCollider2D>().enabled = true;
        }
        else if (other.name.Contains("pointB"))
        {
            transform.rotation=Quaternion.identity;
            points[0].GetComponent<BoxCollider2D>().enabled = true;
            points[1].GetComponent<BoxCollider2D>().enabled = false;
        }
    }


	
	// Update is called once per frame
	void Update () {


        // Translate works in local space, so after the half turn the same left vector moves it the
        // other way.
        if (dirRight)
            transform.Translate(Vector2.left * speed * Time.deltaTime);
    }
}
