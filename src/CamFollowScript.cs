/*
 * Each physics step, this eases the camera toward the player's x and y, using a separate smoothing
 * time for each axis. The camera keeps its own z. When bounds is set, it then clamps all three
 * axes to a box. Setting follow to false freezes the camera in place.
 */
using SelbeRio.Events;
using UnityEngine;

public class CamFollowScript : MonoBehaviour
{
	/// <summary>
	/// Carries SmoothDamp's per-axis speed from one step to the next, so the easing stays
	/// continuous.
	/// </summary>
	private Vector2 velocity;
	public float smoothTimeY;
	public float smoothTimeX;
	public bool bounds;
	public Vector3 minCameraPos;
	public Vector3 maxCameraPos;
	public GameObject player;
	public Camera cam;
	public bool follow = true;



	void FixedUpdate()
	{
		if(follow)
		{
			float posX = Mathf.SmoothDamp (cam.transform.position.x, player.transform.position.x, ref velocity.x, smoothTimeX);
			float posY = Mathf.SmoothDamp (cam.transform.position.y, player.transform.position.y, ref velocity.y, smoothTimeY);
		
		cam.transform.position = new Vector3 (posX, posY, cam.transform.position.z);

			if (bounds) {
				cam.transform.position = new Vector3 (Mathf.Clamp (cam.transform.position.x, minCameraPos.x, maxCameraPos.x),
					Mathf.Clamp (cam.transform.position.y, minCameraPos.y, maxCameraPos.y),
					Mathf.Clamp (cam.transform.position.z, minCameraPos.z, maxCameraPos.z)
				);
			}
		}

	}
}
