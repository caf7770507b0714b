/*
 * Each physics step eases the camera's x and y toward the player, each axis with its own smoothing
 * time, while keeping the camera's z. When bounds is set, all three axes are then clamped between
 * minCameraPos and maxCameraPos.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {


    /// <summary>
    /// SmoothDamp reads and writes these per-axis speeds by ref, so they must persist between
    /// steps.
    /// </summary>
    private Vector2 velocity;
    public bool follow = true;
    public float smoothTimeY;
    public float smoothTimeX;
    public bool bounds;
    public Vector3 minCameraPos;
    public Vector3 maxCameraPos;
    public GameObject player;
    public Camera cam;


    void FixedUpdate()
    {
        
        if(follow)
        {
            float posX = Mathf.SmoothDamp(cam.transform.position.x, player.transform.position.x, ref velocity.x, smoothTimeX);
            float posY = Mathf.SmoothDamp(cam.transform.position.y, player.transform.position.y, ref velocity.y, smoothTimeY);

            cam.transform.position = new Vector3(posX, posY, cam.transform.position.z);

            if (bounds)
            {

                cam.transform.position = new Vector3(Mathf.Clamp(cam.transform.position.x, minCameraPos.x, maxCameraPos.x), Mathf.Clamp(cam.transform.position.y, minCameraPos.y, maxCameraPos.y), Mathf.Clamp(cam.transform.position.z, minCameraPos.z, maxCameraPos.z));
            }
        }
    }
}
