/*
 * Runs a spot-the-odd-fish game in rounds. DoStart picks one of three spawn modes, and the chosen
 * coroutine slides four fish from instancePosition to FishPositions; one of them differs from the
 * rest by prefab (mode 0), by the pattern on a shape child (mode 1) or by colour (mode 2). The odd
 * fish reports to IntrusClicked and the others to clickedFish. A click on a matching fish costs a
 * life and calls die(0) when none remain. A click on the odd fish lifts it away in the Bag, clears
 * the rest, and either schedules the next DoStart or calls die(1) once Asked reaches ToAsk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.DownloadUtil;
using SelbeRio.Visual;
using SelbeRio.Events;

public class FishMainScript : SelbeRio.Interface.MainGameScript
{


    public LifeHUD lifeHUD;

    public AudioClip goodFX, badFX;

    public GameObject[] Fish ;
    public Transform[] FishPositions;
    public Transform instancePosition;
    public Transform endPosition;

    /// <summary>
    /// Each Randomizer is built in Start and drawn with getRandom(false). fishRandom and
    /// badShapeRandom pick prefab indices, collorRandom picks colours and shapeRandom the shape
    /// child. posRandom picks mode 0 slots and getAnModRandom the round's mode.
    /// </summary>
    Randomizer fishRandom, posRandom, shapeRandom, badShapeRandom, collorRandom, shapeChildRandom,getAnModRandom;
    public GameObject lightOB;
    Vector3 mousePosition;
    private ObjectSequence fishShapes;
    int badShapeIndex, goodShapeIndex, shapeLenght,ShapeIndex, badIndex,BadPosIndex;
    public int modIndex;
    /// <summary>
    /// canClick starts true and is set true again once a spawn coroutine has placed its fourth
    /// fish. A capture or the loss of the last life sets it false, so both click handlers ignore
    /// input until the next round has spawned.
    /// </summary>
    private bool  follow = true, canClick = true, setGoodFish = true , setBadFish = true;
    public int ToAsk;
    /// <summary>
    /// Incremented in DoStart, so it counts rounds started, including the current one.
    /// </summary>
    [ReadOnly]
    public int  Asked;
    /// <summary>
    /// Pattern indices picked once per round in mode 1, since setGoodFish and setBadFish are
    /// cleared after the first pick and set again by DoStart; -1 means not yet picked.
    /// </summary>
    int gIndex = -1;
    int bIndex = -1;

    public GameObject Bag;
    SoundManager sManager;
    SoundClip goodFXClip, badFXClip;


    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
         sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        fishRandom = new Randomizer(0,2, true);
        posRandom = new Randomizer(0, 3, true);
        shapeRandom = new Randomizer(0, 2, true);
        badShapeRandom = new Randomizer(0, 2, true);
        collorRandom = new Randomizer(0, 3, true);
        getAnModRandom = new Randomizer(0, 2, true);
        // The light's first child holds the spot Light, whose angle opens from 0 to 30 over one
        // second before the first round.
        var spotA = lightOB.transform.GetChild(0).GetComponent<Light>();
        StartCoroutine(increaseSpotAngle(spotA, 0f, 30f, 1.0f));
        DoStart();

    }

    // Update is called once per frame
    void Update()
    {

        if (follow)
        {
            // Tracks the mouse only while follow is true, which IntrusClicked clears during the
            // bag animation; z is zeroed to keep the light at depth 0.
            mousePosition = SelbeRio.Common.EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePosition.z = 0f;
            lightOB.transform.position = mousePosition;
        }

    }
    void DoStart()
    {
        // Only the values 0, 1 and 2 start a spawn coroutine; any other value spawns nothing.
        modIndex = getAnModRandom.getRandom(false);
        // Reopens the one-time pattern picks that StartSpawnFish_1 makes per round.
        setGoodFish = true;
        setBadFish = true;
        if (modIndex == 0)
        {
            StartCoroutine(StartSpawnFish());
        }
        else if (modIndex == 1)
        {
            StartCoroutine(StartSpawnFish_1());
        }
        else if (modIndex == 2)
        {
            StartCoroutine(StartSpawnFish_2());
        }

       

        follow = true;
        // Shows only the bag's first child, undoing the swap BagGO made during the previous
        // capture.
        Bag.transform.GetChild(0).gameObject.SetActive(true);
        for (int i = 1; i < Bag.transform.childCount; i++)
        {
            Bag.transform.GetChild(i).gameObject.SetActive(false);
        }
        Asked ++;

    }

    IEnumerator StartSpawnFish()
    {
    
        // In mode 0 the odd fish uses a different prefab from the others, all four share one
        // colour, and slots come from posRandom rather than the loop index.
        goodShapeIndex = fishRandom.getRandom(false);
        int collorIndex = 0;
        collorIndex = collorRandom.getRandom(false);
        do
        {
            badShapeIndex = badShapeRandom.getRandom(false);
        }
        while (badShapeIndex == goodShapeIndex);
        // Integer Random.Range excludes the upper bound, so the odd fish is one of spawn turns 0
        // to 3.
        int badIndex = Random.Range(0, 4);
        for (int i = 0; i < 4; i++)
        {
            if (i == badIndex)
            {
                int posIndex = posRandom.getRandom(false);
                var cPosition = FishPositions[posIndex].position;
                var fish = Instantiate(Fish[badShapeIndex], instancePosition.position, Quaternion.identity);
                fish.GetOrAddComponent<MouseEventSystem>().MouseEvent += IntrusClicked;
                fish.transform.DOMove(cPosition, 1.0f).SetEase(Ease.Linear);
                    // The ObjectSequence under child 3 of child 3 selects the colour; each fish is
                    // released half a second after the one before it.
                    fish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(collorIndex);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                int posIndex = posRandom.getRandom(false);
                var cPosition = FishPositions[posIndex].position;
                var fish = Instantiate(Fish[goodShapeIndex], instancePosition.position, Quaternion.identity);
                fish.GetOrAddComponent<MouseEventSystem>().MouseEvent += clickedFish;
                fish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(collorIndex);
                fish.transform.DOMove(cPosition, 1.0f).SetEase(Ease.Linear);
                    yield return new WaitForSeconds(0.5f);
            }
        }
        // Reached only after the fourth wait, about two seconds after the coroutine starts.
        canClick = true;

    }

    IEnumerator StartSpawnFish_1()
    {
        // In mode 1 all four fish share prefab, colour and shape child, and the odd fish shows a
        // different pattern index on that child.
        goodShapeIndex = fishRandom.getRandom(false);
        int collorIndex = 0;
        collorIndex = collorRandom.getRandom(false);
        int ShapeIndex = shapeRandom.getRandom(false);

        int badShapeChildIndex = 0;
        do
        {
            badShapeChildIndex = badShapeRandom.getRandom(false);
        }
        while (badShapeChildIndex == ShapeIndex);
        int badIndex = Random.Range(0, 4);
        for (int i = 0; i < 4; i++)
        {
            if (i == badIndex)
            {

                var cPosition = FishPositions[i].position;
                var fish = Instantiate(Fish[goodShapeIndex], instancePosition.position, Quaternion.identity);
                fish.GetOrAddComponent<MouseEventSystem>().MouseEvent += IntrusClicked;
                fish.transform.DOMove(cPosition, 1.0f).SetEase(Ease.Linear);
                fish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(collorIndex);
                var shapeFish = fish.transform.GetChild(3).transform.GetChild(ShapeIndex);
                shapeFish.gameObject.SetActive(true);

                if (setBadFish)
                {
                    do
                    {
                        // The upper bound is excluded, so with four pattern children only indices
                        // 0 to 2 are drawn. The loop rejects the matching fish's pattern, which
                        // still holds the previous round's value when the odd fish spawns first.
                        bIndex = Random.Range(0, shapeFish.transform.childCount - 1);
                    }
                    while (bIndex == gIndex);
                }


                setBadFish = false;

                shapeFish.transform.GetComponent<ObjectSequence>().setCurrentChildIndex(bIndex);

                yield return new WaitForSeconds(0.5f);
            }
            else
            {

                var cPosition = FishPositions[i].position;
                var fish = Instantiate(Fish[goodShapeIndex], instancePosition.position, Quaternion.identity);
                fish.GetOrAddComponent<MouseEventSystem>().MouseEvent += clickedFish;
                fish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(collorIndex);
                var shapeFish = fish.transform.GetChild(3).transform.GetChild(ShapeIndex);
                    shapeFish.gameObject.SetActive(true);

                    if (setGoodFish)
                    {
                        do
                        {
                            gIndex = Random.Range(0, shapeFish.transform.childCount - 1);
                        }
                        while (gIndex == bIndex);
                    }


                    // Cleared after the first matching fish, so the other two reuse the same
                    // gIndex.
                    setGoodFish = false;

                shapeFish.transform.GetComponent<ObjectSequence>().setCurrentChildIndex(gIndex);
                fish.transform.DOMove(cPosition, 1.0f).SetEase(Ease.Linear);
                yield return new WaitForSeconds(0.5f);
            }
        }
        canClick = true;

    }

    IEnumerator StartSpawnFish_2()
    {
        goodShapeIndex = fishRandom.getRandom(false);
        int collorIndex = 0;
        // In mode 2 all fish share one prefab; the odd fish gets badCollorIndex and the others a
        // colour redrawn until it differs.
        int badCollorIndex = collorRandom.getRandom(false);
        do
        {
            collorIndex = collorRandom.getRandom(false);
        }
        while (collorIndex == badCollorIndex);

        int badIndex = Random.Range(0, 4);
        for (int i = 0; i < 4; i++)
        {
            if (i == badIndex)
            {
                var cPosition = FishPositions[i].position;
                var fish = Instantiate(Fish[goodShapeIndex], instancePosition.position, Quaternion.identity);
                fish.GetOrAddComponent<MouseEventSystem>().MouseEvent += IntrusClicked;
                fish.transform.DOMove(cPosition, 1.0f).SetEase(Ease.Linear);
                fish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(badCollorIndex);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {

                var cPosition = FishPositions[i].position;
                var fish = Instantiate(Fish[goodShapeIndex], instancePosition.position, Quaternion.identity);
                fish.GetOrAddComponent<MouseEventSystem>().MouseEvent += clickedFish;
                fish.transform.GetChild(3).transform.GetChild(3).GetComponent<ObjectSequence>().setCurrentChildIndex(collorIndex);
                fish.transform.DOMove(cPosition, 1.0f).SetEase(Ease.Linear);
                yield return new WaitForSeconds(0.5f);
            }
        }

        canClick = true;
    }

    void clickedFish(GameObject target, MouseEventType type)
    {
        // Clicking a fish that matches the others plays the bad sound and takes a life.
        if (type == MouseEventType.DOWN && canClick)
        {
            Debug.Log("bad click");
            sManager.Play(badFXClip);

            // With no lives left, CancelInvoke drops any pending DoStart and StopAllCoroutines
            // halts spawning and light changes before die(0).
            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;

                CancelInvoke();
                StopAllCoroutines();
              
                    lightOB.SetActive(false);
                    Debug.Log("END GAME BAD");
                die(0);

            }
            else
            {

                // Switches the face sequence on child 2 to index 1 and turns the collider off.
                // RessetIdleFace restores face 0 after one second, but the collider stays
                // disabled.
                target.transform.GetChild(2).transform.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
                target.GetComponent<PolygonCollider2D>().enabled = false;
                StartCoroutine(RessetIdleFace(target));
            }

        }

    }
    IEnumerator RessetIdleFace(GameObject target)
    {
        yield return new WaitForSeconds(1f);
        target.transform.GetChild(2).transform.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
    }
    void IntrusClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            Debug.Log("Good Click");
            sManager.Play(goodFXClip);
            // Blocks further clicks and stops the light following the mouse until the bag has
            // left.
            canClick = false;
            follow = false;
            var spotA = lightOB.transform.GetChild(0).GetComponent<Light>();


            // Puts the bag directly over the fish at the bag's current height, which is 8.63 after
            // an earlier capture. It then drops to 1.5 units above the fish after a 0.2 s delay.
            Vector3 bagX = new Vector3(target.transform.position.x, Bag.transform.position.y);
            Bag.transform.position = bagX;
            Vector3 bagAboveFish = new Vector3(target.transform.position.x, target.transform.position.y + 1.5f);

            Bag.transform.DOMove(bagAboveFish, 0.5f).SetDelay(0.2f).SetEase(Ease.Linear)
                   .OnComplete(delegate ()
                   {
                       StartCoroutine(BagGO());
                       // Parented to the bag, the fish rises with it, while every other object
                       // tagged fish swims to endPosition and is destroyed there.
                       target.transform.parent = Bag.transform;
                       GameObject[] theFish = GameObject.FindGameObjectsWithTag("fish");
                       foreach (GameObject fish in theFish)
                       {
                           if (fish != target)
                           {

                               fish.transform.DOMove(endPosition.position, 1.0f).SetEase(Ease.Linear).OnComplete(delegate ()
                               {
                                   Destroy(fish);
                               });
                           }


                       }
                       // The bag rises to y 8.63 with InOutBack easing, and the round is settled
                       // only when that move completes.
                       Bag.transform.DOMoveY(8.63f, 1.5f).SetDelay(0.5f).SetDelay(0.5f).SetEase(Ease.InOutBack).OnComplete
                       (delegate ()
                       {
                           Destroy(target);
                           // With ToAsk 2, the first capture schedules DoStart two seconds later;
                           // the second sees Asked 2 and calls die(1).
                           if (Asked >= ToAsk)
                           {
                               Debug.Log("END GAME GOOD");
                               canClick = false;
                               die(1);

                           }
                           else
                           {
                               Invoke("DoStart",2f);
                           }
                            StartCoroutine(increaseSpotAngle(spotA, 0f, 30f, 0.5f));

                           follow = true;
                       }
                 );
                   }
                 );

            // Widens the light over the whole scene while the bag moves; after the bag leaves it
            // opens again from 0 to 30.
            StartCoroutine(increaseSpotAngle(spotA, 30f, 100f, 1.0f));


        }
    }

    /// <summary>
    /// Shows bag child 1 for 0.1 s, then child 2, leaving child 0 hidden until the next DoStart.
    /// </summary>
    IEnumerator BagGO()
    {
        Bag.transform.GetChild(0).gameObject.SetActive(false);
        Bag.transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Bag.transform.GetChild(1).gameObject.SetActive(false);
        Bag.transform.GetChild(2).gameObject.SetActive(true);
    }

    /// <summary>
    /// Steps the spot angle from a to b over duration using frame time. Mathf.Lerp clamps t at 1,
    /// so the last frame lands exactly on b; with a 0, b 30 and duration 1, the angle is 15 at 0.5
    /// s.
    /// </summary>
    IEnumerator increaseSpotAngle(Light lightToFade, float a, float b, float duration)
    {
        float counter = 0f;

        while (counter < duration)
        {
            counter += Time.deltaTime;
            lightToFade.spotAngle = Mathf.Lerp(a, b, counter / duration);
            yield return null;
        }
    }
}
