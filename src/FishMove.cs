/*
 * Moves the object along its local down axis every frame while dirRight is set, and turns it at
 * trigger points whose names contain pointB or pointA.
 */
using SelbeRio.Events;
using UnityEngine;

public class FishMove : MonoBehaviour {

	public bool dirRight = true;
	public float speed = 2f;

	// Use this for initialization
	void Start () {

		transform.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ReturnFish;

	}
		
	void ReturnFish(ColliderEventSystem eventTarget, Collider2D other)
	{
		if(other.name.Contains("pointB"))
		{
			// Translate works in local space, so turning 180 degrees about x flips local down and
			// reverses travel; pointA restores the starting heading.
			transform.Rotate (180,0, 0);
		}

		else if(other.name.Contains("pointA"))
		{
			transform.rotation = Quaternion.identity   ;
		}
	}

	void Update()
	{
		if(dirRight)
		{
			transform.Translate (Vector2.down * speed * Time.deltaTime);
		}

	}
		

}
