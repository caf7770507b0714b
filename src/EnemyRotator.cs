/*
 * Spins the object about Z at degeesPerSecond, scaled by frame time.
 */
using UnityEngine;

public class EnemyRotator : MonoBehaviour
{
	public float degeesPerSecond = 10f;

	Transform thisTransform;
	void Start(){
		thisTransform = transform;
	}

	void Update()
	{
		thisTransform.Rotate(0, 0, degeesPerSecond*Time.deltaTime);
	}
}
