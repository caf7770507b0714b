/*
 * Moves the skier sideways with the arrow keys or A/D at speed units per second, tilting it 35
 * degrees toward its direction of travel and keeping x within ±xLimit. Left wins when both keys
 * are held, and no key levels the skier.
 */
using UnityEngine;

public class SkiMover : MonoBehaviour {

	public float speed = 5f;
	public float xLimit = 8.11f;

	public bool canMove = true;

	// Update is called once per frame
	void Update () {
		if(!canMove){
			return;
		}

		if( Input.GetKey( KeyCode.LeftArrow) || Input.GetKey( KeyCode.A) )
		{
			moveLeft();
		}
		else if( Input.GetKey( KeyCode.RightArrow) || Input.GetKey( KeyCode.D) )
		{
			moveRight();
		}
		else{
			transform.eulerAngles = new Vector3(0, 0, 0);
		}
	}

	public void moveLeft(){
		
		if(!canMove){
			return;
		}

		float distance = speed*Time.deltaTime;

		Vector3 pos = Vector3.zero; 

        pos.x = -distance;

		// Rotation is zeroed before Translate, which moves in local space by default; a tilted
		// move would also shift y.
		transform.eulerAngles = new Vector3(0, 0, 0);
        transform.Translate(pos);
		transform.eulerAngles = new Vector3(0, 0, -35);

		// At the edge the skier is pinned and straightened: with the default limit, an x of -8.2
		// becomes -8.11.
		if(transform.position.x < -1f * xLimit)
		{
			transform.position = new Vector3(xLimit * -1f, transform.position.y, transform.position.z);
			transform.eulerAngles = new Vector3(0, 0, 0);
		}
	}

	public void moveRight(){

		if(!canMove){
			return;
		}

		float distance = speed*Time.deltaTime;

		Vector3 pos = Vector3.zero; 

        pos.x = distance;

		transform.eulerAngles = new Vector3(0, 0, 0);
        transform.Translate(pos);
		transform.eulerAngles = new Vector3(0, 0, 35);

		if(transform.position.x > xLimit)
		{
			transform.position = new Vector3(xLimit, transform.position.y, transform.position.z);
			transform.eulerAngles = new Vector3(0, 0, 0);
		}
	}
}
