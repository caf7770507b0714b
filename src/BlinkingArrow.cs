/*
 * Steps arrowSequence to its next child every blinkInterval seconds after waitBeforeStartBlinking,
 * wrapping from the last child back to the first so the arrow loops.
 */
using UnityEngine;

using SelbeRio.Visual;

public class BlinkingArrow : MonoBehaviour
{
	public ObjectSequence arrowSequence;
	
	public float waitBeforeStartBlinking;
	
	public float blinkInterval = 0.1f;
	
	void Start()
	{
		InvokeRepeating("BlinkArrow", waitBeforeStartBlinking, blinkInterval);
	}
	
	void BlinkArrow()
	{
		int currentIndex = arrowSequence.CurrentChildIndex;
		currentIndex++;
		
		if (currentIndex >= arrowSequence.children.Length)
		{
			currentIndex = 0;
		}
		
		arrowSequence.setCurrentChildIndex(currentIndex);
	}
}
