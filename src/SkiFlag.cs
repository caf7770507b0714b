/*
 * Keeps only the arrow child that matches direction active, and redraws only when direction
 * changes, in the editor too because of ExecuteInEditMode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkiFlag : MonoBehaviour {

	public enum ArrowDirection{
		Left, Right
	}

	private ArrowDirection oldDirection = ArrowDirection.Right;

	public ArrowDirection direction;

	public GameObject[] arrows;
	
	// Update is called once per frame
	void Update () {
		if(oldDirection == direction) return;

		oldDirection = direction;

		foreach(var a in arrows){
			a.SetActive(false);
		}

		// The enum order maps to array indexes: Left is 0 and Right is 1.
		arrows[(int)direction].SetActive(true);
	}

	public Collider2D getCurrentFlagCollider(){
		return arrows[(int)direction].GetComponent<Collider2D>();
	}
}
