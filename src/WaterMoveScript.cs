/*
 * Spawns scrolling water pieces on two independent timers: a top piece every 19 seconds and a
 * bottom piece every 7.665 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class WaterMoveScript : MonoBehaviour
{

    public GameObject[] StartWaterObjects;
    public GameObject waterTop;
    public GameObject instancePosition;
    public GameObject bottomInstancePosition;
    public GameObject waterBottom;

    [ReadOnly]
    public float TopDelay;
    private float TopDelayTimer;
    [ReadOnly]
    public float bottDelay;
    private float BottDelayTimer;

    // Update is called once per frame
    void Update()
    {
        // The first spawn happens when the inspector-set TopDelay runs out. After that, the timer
        // restarts from the fixed 19 seconds.
        TopDelay -= Time.deltaTime;
        if (TopDelay <= 0)
        {
            TopDelayTimer = 19f;
            Instantiate(waterTop, instancePosition.transform.position, Quaternion.identity);
            TopDelay = TopDelayTimer;
        }



        bottDelay -= Time.deltaTime;
        if (bottDelay <= 0)
        {
            BottDelayTimer = 7.665f;
            Instantiate(waterBottom, bottomInstancePosition.transform.position, Quaternion.identity);
            bottDelay = BottDelayTimer;
        }
    }
}
