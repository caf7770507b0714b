/*
 * Moves this object each frame toward a target point taken from the mouse while FollowMouse is set
 * or the left button is held. It turns the object to face the mouse and can clamp its x and y to a
 * box.
 */
using UnityEngine;

public class DolphinFollow : MonoBehaviour {

	public float DolphinSpeed=2;
	private Vector3 _target;
	public Camera Camera ;
	public bool FollowMouse ;
	public bool DolphinpAccelerates;
	public float offset;
	public float Max_X;
	public float  Min_X;
	public float Max_Y;
	public float Min_y;
	public bool Bounds;

	public void Update(){
		if (FollowMouse || Input.GetMouseButton(0))
		{
			_target = Camera.ScreenToWorldPoint(Input.mousePosition);
			_target.z=0;
		}
		Vector3 difference = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		difference.Normalize();
		float rotZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(0f, 0f, rotZ+offset);
		
		float speed = DolphinSpeed * Time.deltaTime;
		
		if (DolphinpAccelerates){
			// The step grows with the remaining distance, so the object eases in as it arrives:
			// speed 2, deltaTime 0.02 and distance 4 give a step of 0.16.
			speed *= Vector3.Distance(transform.position, _target);
		}


		transform.position = Vector3.MoveTowards(transform.position, _target, speed);

		if (Bounds) {
			transform.position = new Vector3(Mathf.Clamp(transform.position.x,Min_X,Max_X),Mathf.Clamp(transform.position.y,Min_y,Max_Y));
		}


	}
}
