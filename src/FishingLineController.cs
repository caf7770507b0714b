/*
 * Each frame while canRotate is set, turns this object about the z axis so that it points at the
 * mouse cursor.
 */
using UnityEngine;

public class FishingLineController : MonoBehaviour {

	public bool canRotate = false;

	private Transform thisTransform;

	private Vector3 mousePos;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {

		if(!canRotate){
			return;
		}

		mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		mousePos.z = 0;

		Vector3 direction = (mousePos - thisTransform.position);
    	direction.Normalize();

     	// Atan2 gives the angle from +x, and adding 90 makes the local -y axis face the cursor.
     	// For example, a cursor straight below gives -90 + 90 = 0.
     	float rotationZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 90;

    	thisTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, rotationZ));
	}
}
