/*
 * Drives one good robot through a mining loop once StartWorking is called. It travels to a
 * reserved spot on its assigned mountain and waits workTime, then carries ore through the middle
 * point to the assigned factory. There it shrinks the factory's bar by amountMined and returns via
 * the middle point to reserve another spot. Each leg is a DOTween move whose OnComplete starts the
 * next, and every leg returns early unless isWorking is set. Separately, Update ages the robot;
 * after life seconds it unregisters the robot from the main script, frees any held spot and
 * destroys it.
 */
using DG.Tweening;
using UnityEngine;
using SelbeRio.Common;
using SelbeRio.Visual;

public class GoodRobotController : MonoBehaviour {

    public MartianMountainController mountainToMine;
    public Transform middlePoint, factoryToDeliver, factoryToDeliverBar, lifeBarTransform;
    public int minedSequenceIndex;

    public bool isWorking;

    private Transform thisTransform;
    private ObjectSequence thisSequence;
    private TimeCalculator timeCalc;
    private float lifeCounter;
    private float moveToMountainTime;
    private float moveToFactoryTime;

    private GatherResourceOnMars mainScript;

    /// <summary>
    /// First is the spot's index on the mountain, Second its world position.
    /// </summary>
    private Tuple<int, Vector3> currentMountainPosition;
    /// <summary>
    /// The mountain whose spot currentMountainPosition holds reserved; null once it is freed.
    /// </summary>
    private MartianMountainController reservedMountain;

    public float amountMined = 0.05f;
    public float life = 45.0f;
    public float workTime = 4.0f;
    public float timeCalcSpeed = 0.1f;

    // Use this for initialization
    void Start () {
        thisTransform = transform;
        thisSequence = gameObject.GetComponent<ObjectSequence>();

        // The main script is looked up on the scene object named SCRIPT, which must exist.
        mainScript = GameObject.Find("SCRIPT").GetComponent<GatherResourceOnMars>();
        timeCalc = new TimeCalculator(1.0f, timeCalcSpeed);
    }

    public void StartWorking()
    {
        // The main script sets all three targets before calling this; if any is missing, the robot
        // keeps its current tweens.
        if (mountainToMine == null || middlePoint == null || factoryToDeliver == null)
            return;

        // A spot still held from the previous assignment is freed before the new one is reserved.
        if (reservedMountain != null)
            reservedMountain.FreeUpSpot(currentMountainPosition.First);
        currentMountainPosition = mountainToMine.GetFreeSpot();
        reservedMountain = mountainToMine;
        // Both leg durations are computed once from the middle point and reused for every later
        // trip, so spots reserved later on the same mountain reuse the first spot's travel time.
        moveToMountainTime = timeCalc.calcTime(middlePoint.position, currentMountainPosition.Second);
        moveToFactoryTime = timeCalc.calcTime(middlePoint.position, factoryToDeliver.position);
        
        // Stops whatever the robot was doing, such as its spawn move or a previous loop, so old
        // OnComplete callbacks cannot continue the old route.
        thisTransform.DOKill();

        isWorking = true;
        float timeToReachFirstPos = timeCalc.calcTime(thisTransform.position, currentMountainPosition.Second);
        thisSequence.setCurrentChildIndex(5);
        thisTransform.DOScale(Vector3.one * 0.5f, timeToReachFirstPos).SetEase(Ease.InOutQuad);
        thisTransform.DOMove(currentMountainPosition.Second, timeToReachFirstPos).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            GoToMiddlePoint();
        });
    }

    void GoToMountain()
    {
        if (!isWorking)
            return;

        currentMountainPosition = mountainToMine.GetFreeSpot();
        reservedMountain = mountainToMine;

        thisTransform.DOScale(Vector3.one * 0.5f, moveToMountainTime).SetEase(Ease.InOutQuad);
        thisTransform.DOMove(currentMountainPosition.Second, moveToMountainTime).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            GoToMiddlePoint();
        });
    }

    void GoToMiddlePoint(bool isGoingToFactory = true)
    {
        if (!isWorking)
            return;

        if (isGoingToFactory)
        {
            thisSequence.setCurrentChildIndex(5);
            // Both tweens first wait workTime at the spot; OnStart fires only after that delay, so
            // the spot stays reserved while the robot mines, and then it is freed and the robot
            // switches to sequence child minedSequenceIndex.
            thisTransform.DOScale(Vector3.one, moveToMountainTime).SetEase(Ease.InOutQuad).SetDelay(workTime);
            thisTransform.DOMove(middlePoint.position, moveToMountainTime).SetEase(Ease.InQuad).SetDelay(workTime).OnStart(()=>
            {
                mountainToMine.FreeUpSpot(currentMountainPosition.First);
                reservedMountain = null;
                thisSequence.setCurrentChildIndex(minedSequenceIndex);
            }).OnComplete(GoToFactory);
        }
        else
        {
            // On arrival at the factory with amountMined 0.05, a bar at 0.12 drops to 0.07, then
            // 0.02, then would reach -0.03 and is clamped to 0; a full bar takes twenty
            // deliveries.
            float newXScale = factoryToDeliverBar.localScale.x - amountMined;
            if (newXScale < 0)
                newXScale = 0;

            factoryToDeliverBar.localScale = new Vector3(newXScale, 1, 1);

            thisSequence.setCurrentChildIndex(4);
            thisTransform.DOMove(middlePoint.position, moveToFactoryTime).SetEase(Ease.InQuad).OnComplete(GoToMountain);

            // Checked after every delivery; a win destroys this robot along with the others.
            mainScript.CheckForWin();
        }
    }

    void GoToFactory()
    {
        if (!isWorking)
            return;

        thisTransform.DOMove(factoryToDeliver.position, moveToFactoryTime).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            GoToMiddlePoint(false);
        });
    }

    // Update is called once per frame
    void Update ()
    {
        if (mainScript.isEnd)
            return;

        lifeCounter += Time.deltaTime;
        // lifeCounter advances only while the game runs; with life 45 the robot dies after 45
        // seconds, and meanwhile the bar shows lifeCounter / life, e.g. 0.5 at 22.5 seconds.
        if(lifeCounter >= life)
        {
            mainScript.RemoveGoodRobotFromList(gameObject);
            // A robot dying on its way to or at its spot frees it for the others.
            if (reservedMountain != null)
                reservedMountain.FreeUpSpot(currentMountainPosition.First);
            // Killing the tweens before Destroy keeps their pending callbacks from moving this
            // robot on.
            thisTransform.DOKill();
            Destroy(gameObject);
        }
        else
        {
            lifeBarTransform.localScale = new Vector3(lifeCounter / life, 1, 1);
        }
    }
}
