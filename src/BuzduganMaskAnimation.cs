/*
 * Runs an endless drop-and-raise loop over the buzdugane objects. Start records each object's
 * position and starts ShowBuzdugane. After 3 seconds it lowers each object 2 units in turn, with
 * pauses that shrink by 0.1 each time. HideBuzdugane then waits 3 seconds, raises the objects in
 * reverse order to the recorded positions, restores both delays and starts the cycle again.
 */
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BuzduganMaskAnimation : MonoBehaviour {

    public GameObject[] buzdugane;

    /// <summary>
    /// These are the targets HideBuzdugane raises the objects back to, captured once in Start
    /// before anything moves.
    /// </summary>
    private Vector3[] buzduganeInitialPosition;
    private float initialDropDelay;
    private float initialRaiseDelay;

    private float dropDelay = 2;
    private float raiseDelay = 0.7f;
    
    // Use this for initialization
    void Start () {

        initialDropDelay = dropDelay;
        initialRaiseDelay = raiseDelay;

        buzduganeInitialPosition = new Vector3[buzdugane.Length];
        for( int i = 0; i < buzdugane.Length; i++ )
        {
            buzduganeInitialPosition[i] = buzdugane[i].transform.position;
        }

        DoStart();
		
	}

    void DoStart()
    {
        StartCoroutine(ShowBuzdugane());
    }

    IEnumerator ShowBuzdugane()
    {
        yield return new WaitForSeconds(3);

        for (int i = 0; i < buzdugane.Length; i++ ) {
            // The two-argument constructor sets z to 0.
            Vector3 buzduganPosition = new Vector3(buzdugane[i].transform.position.x, buzdugane[i].transform.position.y - 2);
            buzdugane[i].transform.DOMove(buzduganPosition, 1f, false).SetEase(Ease.Linear);
            // The pause follows each drop and then shrinks; with three objects the pauses are 2,
            // 1.9 and 1.8 seconds.
            yield return new WaitForSeconds(dropDelay);
            dropDelay-=0.1f;
        }

        StartCoroutine(HideBuzdugane());
    }

    IEnumerator HideBuzdugane()
    {
        yield return new WaitForSeconds(3);

        // Runs backwards, so the last object lowered is the first raised.
        for (int i = buzdugane.Length - 1; i >= 0 ; i--)
        {
            buzdugane[i].transform.DOMove(buzduganeInitialPosition[i], 0.5f, false).SetEase(Ease.Linear);
            yield return new WaitForSeconds(raiseDelay);
            raiseDelay -= 0.1f;
        }

        // ShowBuzdugane stops at its 3-second wait before it reads dropDelay, so the reset just
        // below still applies to the next cycle.
        DoStart();

        raiseDelay = this.initialRaiseDelay;
        dropDelay = this.initialDropDelay;
    }

}
