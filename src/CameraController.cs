/*
 * Makes the camera follow the player every frame at z = -10, clamping x to [minX, maxX] and y to
 * [minY, maxY] so the view stays inside that rectangle.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public Transform player;
    public float minX, maxX;
    public float minY, maxY;

    private Transform thisTransform;
    private Vector3 newPosition;

	// Use this for initialization
	void Start () {
        thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        // With the player at x = 12 and maxX = 8, the camera sits at x = 8.
        newPosition = new Vector3 (player.position.x, player.position.y, -10);
        if(newPosition.x < minX)
        {
            newPosition.x = minX;
        }
        if (newPosition.x > maxX)
        {
            newPosition.x = maxX;
        }

        if (newPosition.y < minY)
        {
            newPosition.y = minY;
        }
        if (newPosition.y > maxY)
        {
            newPosition.y = maxY;
        }
        thisTransform.position = newPosition;
	}
}
