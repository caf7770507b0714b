/*
 * Spawns waterTop at instancePosition every 9.58 s and waterBottom at bottomInstancePosition every
 * 19.3 s, using two separate countdowns.
 */
using UnityEngine;
using DG.Tweening;

public class ScrollingWater : MonoBehaviour
{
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

    void Update()
    {
        // Both countdowns start from their inspector values, so the first spawn waits that long; a
        // value of 0 spawns on the first frame.
        TopDelay -= Time.deltaTime;
        if (TopDelay <= 0)
        {
            TopDelayTimer = 9.580f;
            Instantiate(waterTop, instancePosition.transform.position, Quaternion.identity);
            TopDelay = TopDelayTimer;
        }

        bottDelay -= Time.deltaTime;
        if (bottDelay <= 0)
        {
            BottDelayTimer = 19.3f;
            Instantiate(waterBottom, bottomInstancePosition.transform.position, Quaternion.identity);
            bottDelay = BottDelayTimer;
        }
    }
}
