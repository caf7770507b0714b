/*
 * Runs a pattern-completion round: a row of ObjectSequence slots shows a repeating run of forms
 * with a gap, and the player taps one of several circles to fill it. Start wires the click handler
 * and caches positions, then DoStart picks one of three round builders by SequenceIndex. Each
 * builder sets a form and a child per slot, copies the answer onto a random circle and gives the
 * other circles distractors. ClickedCircle either plays a reveal and, through WaitFor, Restore and
 * an Invoke of DoStart, moves to the next round, or costs a life and a sheep piece and reopens
 * input through ClipperReturn. canClick gates input between these phases, and the builders and
 * Restore share the index lists and repeat cursors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Messaging;
using SelbeRio.Interface;
using SelbeRio.Events;
using SelbeRio.Sound;


/// <summary>
/// die is called with 1 after the last round and with 0 on a loss, as the debug messages beside
/// those calls state.
/// </summary>
public class SheepFormSelection : MainGameScript {

    /// <summary>
    /// decreaseLifes is called once per wrong answer; a result of zero or less ends the game at
    /// once.
    /// </summary>
    public LifeHUD lifeHUD;

    //Audio
    public AudioClip goodFX;
    public AudioClip badFX;

    /// <summary>
    /// Row slots, filled by the builders from 0 upward. shapes[3], [5] or [7] is the gap for round
    /// type 0, 1 or 2, filled on a correct answer by copying slot 1, 2 or 3. Each slot's current
    /// child is itself an ObjectSequence, so a slot is set by a form index and then a child index.
    /// </summary>
    public ObjectSequence[] shapes;
    /// <summary>
    /// Answer buttons. Children 0 to 3 are layers, one of which is switched on per round, and the
    /// first ObjectSequence found under a circle holds its form and child index, set the same way
    /// as a row slot.
    /// </summary>
    public GameObject[] circles;
    /// <summary>
    /// Shown after a correct answer, picked by the index of the clicked circle; entries 2 and 3 use
    /// child objects and a raise instead of a fade.
    /// </summary>
    public GameObject[] hiddenObjects;

    public GameObject sheep;
    /// <summary>
    /// One piece is shown per wrong answer, in array order; ClipperReturn ends the game once the
    /// last one has been shown.
    /// </summary>
    public GameObject[] sheepPieces;

    /// <summary>
    /// Instantiated at the sheep on each correct answer.
    /// </summary>
    public ParticleSystemCleaner Spoff;

    /// <summary>
    /// Next sheepPieces entry to show; advanced only in ClipperReturn, together with
    /// CutPiecesIndex.
    /// </summary>
    int pieceIndex;

    /// <summary>
    /// Draws the form index for every slot; built once in Start with bounds 0 and 5.
    /// </summary>
    Randomizer shapeRandom;

    /// <summary>
    /// Moved onto the sheep for each wrong answer.
    /// </summary>
    public GameObject Clipper;
    /// <summary>
    /// These are rebuilt on each use with the child count of the form being filled.
    /// </summary>
    Randomizer badChildSeqRandom;
    Randomizer goodChildSeqRandom;
    Randomizer badShapeChildRandom;

    /// <summary>
    /// Picks which circle carries the correct answer each round.
    /// </summary>
    Randomizer CircleRandom;
    Randomizer badCircleRnd;
    /// <summary>
    /// Picks which of a circle's first four children is switched on.
    /// </summary>
    Randomizer circleCollorsRandom;

    /// <summary>
    /// Form indices of the non-answer slots in fill order, read back to build the repeated slots
    /// and, in round type 2, the distractor circles.
    /// </summary>
    List<int> shapeCurrentIndex = new List<int>();
    /// <summary>
    /// Child indices matching shapeCurrentIndex entry for entry.
    /// </summary>
    List<int> usedIndex = new List<int>();
    List<int> usedShapes = new List<int>();
    /// <summary>
    /// Child indices already given to distractor circles this round, so that no two of them share
    /// one.
    /// </summary>
    List<int> usedFormCollors = new List<int>();

    /// <summary>
    /// SequenceIndex picks the round type (0, 1, anything else is type 2) and SequenceInterval
    /// counts correct answers within it. goodCircleIndex is the circle holding the answer.
    /// ShapeIndex keeps the last form drawn for a non-answer slot and is reused for distractors.
    /// </summary>
    int ShapeIndex ,SequenceIndex, repeatShapeCursor, repeatChildCursor, maxShapes,goodCircleIndex,SequenceInterval;
    /// <summary>
    /// Circle that held the previous answer; -1 lets the first round use any circle, and later
    /// rounds never put the answer on the same circle twice running.
    /// </summary>
    int lastUsedPosition = -1;

    /// <summary>
    /// Rounds built so far, counted in DoStart. A wrong answer builds no new round, so only correct
    /// answers move it toward ToAsk.
    /// </summary>
    [ReadOnly]
    public int Asked;
    public int ToAsk;

    /// <summary>
    /// Lowered resting position of hiddenObjects[3], which Restore moves it back to after a raise.
    /// </summary>
    Vector3 hPosition;
    /// <summary>
    /// Start positions of the circles; the correct circle flies to the gap, and Restore puts it
    /// back from here.
    /// </summary>
    Vector3[] circlesIPos;

    /// <summary>
    /// Input gate: set by showCircles once all circles are growing and by ClipperReturn after a
    /// wrong answer, cleared by every click that gets through and at game end.
    /// </summary>
    bool canClick;

    /// <summary>
    /// Clipper jumps to the sheep on a wrong answer and returns to this position two seconds later.
    /// </summary>
    Vector3 ClipperPosition;
    /// <summary>
    /// Counts wrong answers; ClipperReturn compares it with sheepPieces.Length - 1.
    /// </summary>
    int CutPiecesIndex;

    //Audio
    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;

    // Use this for initialization
    void Start()
    {
        // The clips are added under the "SFX" name after the reset, and the handles returned are
        // what ClickedCircle passes to Play.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        // Add clips
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        shapeRandom = new Randomizer(0, 5, true);

        ClipperPosition= Clipper.transform.position;

        foreach (var item in circles)
        {
            // Every circle reports its mouse events to ClickedCircle, which keeps only UP and
            // judges the click by the sender's array index.
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedCircle;
        }
        CircleRandom = new Randomizer(0, 3, true);
        circleCollorsRandom = new Randomizer(0, 3, true);

        // Read before any reveal, so it is the lowered position.
        hPosition = hiddenObjects[3].transform.position;

        circlesIPos = new Vector3[circles.Length];

        for (int i = 0; i < circles.Length; i++)
        {
            circlesIPos[i] = circles[i].transform.position;
        }


        // Builds the first round once everything above is cached; later rounds come from the
        // Invoke in WaitFor.
        DoStart();
    }

    /// <summary>
    /// Only a button release counts, and only while canClick is true; canClick is cleared at once,
    /// so a second release cannot be judged while the current outcome plays.
    /// </summary>
    void ClickedCircle(GameObject target, SelbeRio.Events.MouseEventType type)
    {
        if (type == SelbeRio.Events.MouseEventType.UP)
        {
            if (canClick)
            {
                int targetIndex = System.Array.IndexOf(circles, target);

                if (targetIndex == goodCircleIndex)
                {
                    canClick = false;

                    Instantiate(Spoff, sheep.transform.position, Quaternion.identity);

                    // Play good anser SFX
                    sManager.Play(goodFXClip);


                    // The three branches differ only in the gap slot and the answer slot copied
                    // into it: type 0 fills shapes[3] from shapes[1], type 1 fills shapes[5] from
                    // shapes[2], and any later type fills shapes[7] from shapes[3]. The circle's
                    // sprites fade as it flies to the gap, and the copied slot is what stays
                    // visible there.
                    if (SequenceIndex == 0)
                    {
                        var curSR = circles[targetIndex].GetComponentsInChildren<SpriteRenderer>();

                        foreach (var sr in curSR)
                        {
                            sr.DOFade(0, 0.5f).SetEase(Ease.Linear);
                        }

                        // The reveal runs in OnComplete, so the sheep hides and the gap fills only
                        // when the 0.5 second move ends.
                        circles[targetIndex].transform.DOMove(shapes[3].transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            sheep.SetActive(false);

                            shapes[3].gameObject.SetActive(true);
                            // Form index first, then the child index of the now current form;
                            // setting the child first would address the nested sequence of the
                            // previous form.
                            shapes[3].setCurrentChildIndex(shapes[1].CurrentChildIndex);
                            ObjectSequence childshape = shapes[1].CurrentChild.GetComponent<ObjectSequence>();
                            ObjectSequence childshape2 = shapes[3].CurrentChild.GetComponent<ObjectSequence>();
                            childshape2.setCurrentChildIndex(childshape.CurrentChildIndex);

                            circles[targetIndex].transform.DOScale(0.6f, 0.5f).SetEase(Ease.OutBack);

                            for (int j = 0; j < circles.Length; j++)
                            {
                                if (j != targetIndex)
                                {
                                    circles[j].transform.DOScale(0, 1.0f).SetEase(Ease.OutBounce);
                                }
                            }

                            // Circle 2 shows hiddenObjects[2] and its child 4; circle 3 shows
                            // hiddenObjects[3], raises it by 2.75 units and switches on its child
                            // 3; any other circle fades its own hidden object in. Here
                            // goodCircleIndex equals targetIndex, so both index the same object.
                            if (targetIndex == 2)
                            {
                                hiddenObjects[targetIndex].SetActive(true);
                                hiddenObjects[targetIndex].transform.GetChild(4).gameObject.SetActive(true);

                            }
                            else if (targetIndex == 3)
                            {
                                hiddenObjects[targetIndex].SetActive(true);

                                // Only x and y are passed, so z of the raised position is 0.
                                Vector3 raisedPosition = new Vector3(hiddenObjects[goodCircleIndex].transform.position.x, hiddenObjects[goodCircleIndex].transform.position.y + 2.75f);

                                hiddenObjects[goodCircleIndex].transform.DOMove(raisedPosition, 0.5f).SetEase(Ease.Linear);
                                hiddenObjects[goodCircleIndex].transform.GetChild(3).gameObject.SetActive(true);
                            }
                            else
                            {
                                hiddenObjects[targetIndex].SetActive(true);
                                hiddenObjects[targetIndex].GetComponent<SpriteRenderer>().DOFade(1.0f, 0.5f).SetEase(Ease.Linear);
                            }
                            

                        });

                    }
                    else if (SequenceIndex == 1)
                    {
                        var curSR = circles[targetIndex].GetComponentsInChildren<SpriteRenderer>();

                        foreach (var sr in curSR)
                        {
                            sr.DOFade(0, 0.5f).SetEase(Ease.Linear);
                        }

                        // Type 1 sends the circle to shapes[5] and copies answer slot shapes[2]
                        // into it; the per-circle reveal below matches type 0.
                        circles[targetIndex].transform.DOMove(shapes[5].transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            sheep.SetActive(false);

                            shapes[5].gameObject.SetActive(true);
                            shapes[5].setCurrentChildIndex(shapes[2].CurrentChildIndex);
                            ObjectSequence childshape = shapes[2].CurrentChild.GetComponent<ObjectSequence>();
                            ObjectSequence childshape2 = shapes[5].CurrentChild.GetComponent<ObjectSequence>();
                            childshape2.setCurrentChildIndex(childshape.CurrentChildIndex);

                            circles[targetIndex].transform.DOScale(0.6f, 0.5f).SetEase(Ease.OutBack);

                            for (int j = 0; j < circles.Length; j++)
                            {
                                if (j != targetIndex)
                                {
                                    circles[j].transform.DOScale(0, 1.0f).SetEase(Ease.OutBounce);
                                }
                            }

                            if (targetIndex == 2)
                            {
                                hiddenObjects[targetIndex].SetActive(true);
                                hiddenObjects[targetIndex].transform.GetChild(4).gameObject.SetActive(true);

                            }
                            else if (targetIndex == 3)
                            {
                                hiddenObjects[targetIndex].SetActive(true);

                                Vector3 raisedPosition = new Vector3(hiddenObjects[goodCircleIndex].transform.position.x, hiddenObjects[goodCircleIndex].transform.position.y + 2.75f);

                                hiddenObjects[goodCircleIndex].transform.DOMove(raisedPosition, 0.5f).SetEase(Ease.Linear);
                                
                                hiddenObjects[goodCircleIndex].transform.GetChild(3).gameObject.SetActive(true);
                            }
                            else
                            {
                                hiddenObjects[targetIndex].SetActive(true);

                                hiddenObjects[targetIndex].GetComponent<SpriteRenderer>().DOFade(1.0f, 0.5f).SetEase(Ease.Linear);
                            }

                        });

                    }else
                    {
                        var curSR = circles[targetIndex].GetComponentsInChildren<SpriteRenderer>();

                        foreach (var sr in curSR)
                        {
                            sr.DOFade(0, 0.5f).SetEase(Ease.Linear);
                        }

                        // Any SequenceIndex above 1 lands here: gap shapes[7], copied from answer
                        // slot shapes[3].
                        circles[targetIndex].transform.DOMove(shapes[7].transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            sheep.SetActive(false);

                            shapes[7].gameObject.SetActive(true);

                            shapes[7].setCurrentChildIndex(shapes[3].CurrentChildIndex);
                            ObjectSequence childshape = shapes[3].CurrentChild.GetComponent<ObjectSequence>();
                            ObjectSequence childshape2 = shapes[7].CurrentChild.GetComponent<ObjectSequence>();
                            childshape2.setCurrentChildIndex(childshape.CurrentChildIndex);

                            circles[targetIndex].transform.DOScale(0.6f, 0.5f).SetEase(Ease.OutBack);

                            for (int j = 0; j < circles.Length; j++)
                            {
                                if (j != targetIndex)
                                {
                                    circles[j].transform.DOScale(0, 1.0f).SetEase(Ease.OutBounce);
                                }
                            }

                            if (targetIndex == 2)
                            {
                                hiddenObjects[targetIndex].SetActive(true);
                                hiddenObjects[targetIndex].transform.GetChild(4).gameObject.SetActive(true);

                            }
                            else if (targetIndex == 3)
                            {
                                hiddenObjects[targetIndex].SetActive(true);

                                Vector3 raisedPosition = new Vector3(hiddenObjects[goodCircleIndex].transform.position.x, hiddenObjects[goodCircleIndex].transform.position.y + 2.75f);

                                hiddenObjects[goodCircleIndex].transform.DOMove(raisedPosition, 0.5f).SetEase(Ease.Linear);
                                hiddenObjects[goodCircleIndex].transform.GetChild(3).gameObject.SetActive(true);
                            }
                            else
                            {
                                hiddenObjects[targetIndex].SetActive(true);
                                hiddenObjects[targetIndex].GetComponent<SpriteRenderer>().DOFade(1.0f, 0.5f).SetEase(Ease.Linear);
                            }

                        });

                    }

                    // The head switches to child 1 right away, before the tween ends; Restore
                    // switches it back to child 0.
                    Transform sheepHead = sheep.transform.GetChild(0);
                    sheepHead.transform.GetChild(0).gameObject.SetActive(false);
                    sheepHead.transform.GetChild(1).gameObject.SetActive(true);

                    // Example: the third correct answer in type 0 brings SequenceInterval to 3,
                    // resets it and moves SequenceIndex to 1, so the next DoStart builds type 1.
                    // The callbacks above use fixed slots, so this change does not alter the
                    // reveal already queued.
                    SequenceInterval++;
                    if (SequenceInterval >= 3)
                    {
                        SequenceInterval = 0;
                        SequenceIndex++;
                    }

                    // Keeps the reveal on screen for three seconds before WaitFor tears the round
                    // down and queues the next.
                    StartCoroutine(WaitFor(3.0f));

                }
                else
                {
                    Debug.Log("Bad click!!!");
                    canClick = false;

                    // Play bad answer SFX
                    sManager.Play(badFXClip);

                    // Losing the last life cancels the pending Invoke and every coroutine on this
                    // component before die(0), so neither a new round nor ClipperReturn runs
                    // afterwards.
                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        CancelInvoke();
                        StopAllCoroutines();

                        Debug.Log("END GAME BAD");
                        this.die(0);
                        return;
                    }

                    // Only this circle's collider is disabled, so the same wrong circle cannot be
                    // picked again this round; Restore re-enables all of them.
                    circles[targetIndex].GetComponent<CircleCollider2D>().enabled = false;

                    Clipper.transform.position = sheep.transform.position;

                    // pieceIndex moves on only in ClipperReturn, after this piece has been shown.
                    sheepPieces[pieceIndex].gameObject.SetActive(true);

                    Transform sheepHead = sheep.transform.GetChild(0);
                    sheepHead.transform.GetChild(0).gameObject.SetActive(false);
                    // Head child 2 stays on until ClipperReturn swaps it back.
                    sheepHead.transform.GetChild(2).gameObject.SetActive(true);

                    // canClick stays false until ClipperReturn finishes its two-second wait.
                    StartCoroutine(ClipperReturn());



                }


            }


        }

    }

    /// <summary>
    /// Starts the teardown in parallel. Restore finishes its last step about two seconds after this
    /// point, before the Invoke runs DoStart at 2.5 seconds, so the next round is built on cleared
    /// lists and reset circles. The shapes rise while Restore waits, and the circles start
    /// shrinking after one second.
    /// </summary>
    IEnumerator WaitFor(float delay)
    {
        yield return new WaitForSeconds(delay);

        StartCoroutine(Restore());
        // Invoked by name, which is what lets CancelInvoke in the loss path stop it.
        Invoke("DoStart", 2.5f);

        StartCoroutine(hideShapes());
        StartCoroutine(HideCirlces());
    }

    /// <summary>
    /// Two seconds after a wrong answer, puts the Clipper back and restores the head to child 0,
    /// then either ends the game or advances both piece counters and reopens input.
    /// </summary>
    IEnumerator ClipperReturn()
    {
        yield return new WaitForSeconds(2.0f);

        Clipper.transform.position = ClipperPosition;

        Transform sheepHead = sheep.transform.GetChild(0);
        sheepHead.transform.GetChild(0).gameObject.SetActive(true);
        sheepHead.transform.GetChild(2).gameObject.SetActive(false);

        // Example with three sheepPieces: wrong answers show pieces 0, 1 and 2; after the third,
        // CutPiecesIndex is 2, which meets Length - 1, and die(0) follows, unless lifeHUD ran out
        // first.
        if (CutPiecesIndex >= sheepPieces.Length - 1)
        {
            Debug.Log("END GAME BAD!!!");
            canClick = false;
            this.die(0);

        }
        else
        {
            CutPiecesIndex++;
            pieceIndex++;
            canClick = true;
        }
    }

    /// <summary>
    /// Shows the sheep again, then either ends with die(1) or builds the round type chosen by
    /// SequenceIndex. Example with ToAsk 9: rounds are built while Asked runs from 0 to 8, and the
    /// DoStart after the ninth correct answer sees 9 and ends.
    /// </summary>
    void DoStart()
    {
        sheep.SetActive(true);

        if (Asked >= ToAsk)
        {
            Debug.Log("END GAME GOOD!!!");
            canClick = false;
            this.die(1);
        }
        else
        {
            if (SequenceIndex == 0)
            {
                DoFirstSequence();
            }else if (SequenceIndex == 1)
            {
                DoSecundSequence();
            }else
            {
                DoThirdSequence();
            }
            Asked++;
        }

    }

    /// <summary>
    /// Undoes the reveal in two timed phases: after 1.5 seconds it restores circle opacity, the
    /// head and the hidden objects, and after another 0.5 seconds it resets the circles and
    /// deactivates every row slot.
    /// </summary>
    IEnumerator Restore()
    {
        // The lists and the repeat cursors are cleared before the first yield. The round
        // builders append to them and read them from index 0, so they must be empty again before
        // DoStart runs.
        usedIndex.Clear();
        usedShapes.Clear();
        usedFormCollors.Clear();
        shapeCurrentIndex.Clear();
        repeatShapeCursor = 0;
        repeatChildCursor = 0;
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < circles.Length; i++)
        {
            var cFade = circles[i].GetComponentsInChildren<SpriteRenderer>();
            for (int j = 0; j < cFade.Length; j++)
            {
                // A zero-length tween sets alpha back to 1 at once, undoing the fade from the
                // correct answer.
                cFade[j].DOFade(1.0f, 0.0f).SetEase(Ease.Linear);
            }
        }

        Transform sheepHead = sheep.transform.GetChild(0);
        sheepHead.transform.GetChild(0).gameObject.SetActive(true);
        sheepHead.transform.GetChild(1).gameObject.SetActive(false);

        for (int i = 0; i < hiddenObjects.Length; i++)
        {
            // Indices 2 and 3 share one block that handles both objects, so it runs twice per
            // Restore; the other entries are only faded to 0 and stay active.
            if (i == 2 || i == 3)
            {
                hiddenObjects[2].gameObject.SetActive(false);

                hiddenObjects[3].transform.DOMove(hPosition, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    hiddenObjects[3].transform.GetChild(3).gameObject.SetActive(false);

                    // The count comes from hiddenObjects[2] and the same indices are used on
                    // hiddenObjects[3], so [3] needs at least as many children. This clears child
                    // 4 of [2] and child 3 of [3], which a reveal switches on.
                    for (int j = 0; j < hiddenObjects[2].transform.childCount; j++)
                    {
                        hiddenObjects[2].transform.GetChild(j).gameObject.SetActive(false);
                        hiddenObjects[3].transform.GetChild(j).gameObject.SetActive(false);
                    }
                });
            }else
            {
                hiddenObjects[i].GetComponent<SpriteRenderer>().DOFade(0.0f, 0.5f).SetEase(Ease.Linear);
            }

        }
        

        yield return new WaitForSeconds(0.5f);

        

        for (int i = 0; i < circles.Length; i++)
        {
            

            // All four layer children go off, so the single layer the next builder switches on is
            // the only one shown.
            for (int j = 0; j < 4; j++)
            {
                circles[i].transform.GetChild(j).gameObject.SetActive(false);
            }

            // Brings the correct circle back from the gap; the others were only scaled.
            circles[i].transform.position = circlesIPos[i];

            circles[i].GetComponent<CircleCollider2D>().enabled = true;
        }

        // Slots stay inactive until a builder activates the ones its round uses, so slots from a
        // longer round type do not linger.
        for (int i = 0; i < shapes.Length; i++)
        {
            shapes[i].gameObject.SetActive(false);
        }



    }

    /// <summary>
    /// Builds round type 0: slots 0 and 2 show form ShapeIndex with one child, slot 1 shows the
    /// same form with a different child, and the gap in slot 3 takes slot 1, so the row reads A B A
    /// and the answer is B.
    /// </summary>
    void DoFirstSequence()
    {
        StartCoroutine(showCircles());

        ShapeIndex = shapeRandom.getRandom();
        shapes[0].gameObject.SetActive(true);
        shapes[0].setCurrentChildIndex(ShapeIndex);

        shapes[2].gameObject.SetActive(true);
        shapes[2].setCurrentChildIndex(ShapeIndex);


        ObjectSequence childshape = shapes[0].CurrentChild.GetComponent<ObjectSequence>();
        // Bounds are 0 and childCount - 1 of the chosen form's nested sequence; the same child
        // goes into slots 0 and 2.
        badChildSeqRandom= new Randomizer(0, childshape.transform.childCount - 1);

        int badShapeIndex = badChildSeqRandom.getRandom();

        childshape.setCurrentChildIndex(badShapeIndex);
        childshape = shapes[2].CurrentChild.GetComponent<ObjectSequence>();
        childshape.setCurrentChildIndex(badShapeIndex);


        int gShapeIndex = ShapeIndex;
        usedShapes.Add(gShapeIndex);
        shapes[1].gameObject.SetActive(true);
        shapes[1].setCurrentChildIndex(gShapeIndex);
        childshape = shapes[1].CurrentChild.GetComponent<ObjectSequence>();
        goodChildSeqRandom = new Randomizer(0, childshape.transform.childCount - 1);
        int Index = 0;
        // Redraws until the answer child differs from the repeated child, so the form needs at
        // least two children for this to end.
        do
        {
            Index = goodChildSeqRandom.getRandom();
        } while (Index == badShapeIndex);
        childshape.setCurrentChildIndex(Index);

        Debug.Log("Forma buna este: " + shapes[1].CurrentChild.name);

        // Redraws until the answer lands on a different circle than last round.
        do
        {
            goodCircleIndex = CircleRandom.getRandom();
        } while (goodCircleIndex == lastUsedPosition);

        lastUsedPosition = goodCircleIndex;

        ObjectSequence gChildSeqGC = circles[goodCircleIndex].GetComponentInChildren<ObjectSequence>();
        gChildSeqGC.setCurrentChildIndex(gShapeIndex);
        
        gChildSeqGC.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(Index);

        int badCircleIndex = 0;

        // Unity's integer Random.Range excludes its upper bound, so this draws from 0 to
        // circles.Length - 2 and then skips the answer circle.
        do
        {
            badCircleIndex = Random.Range(0, circles.Length -1);
        } while (badCircleIndex == goodCircleIndex);

        for (int i = 0; i < circles.Length; i++)
        {
            // Each circle switches on one of its first four children, drawn independently of its
            // role this round.
            int collor = circleCollorsRandom.getRandom();
            for (int j = 0; j < 4; j++)
            {
                circles[i].transform.GetChild(collor).gameObject.SetActive(true);
            }

            if (i != goodCircleIndex)
            {
                // For forms 0, 2, 3 and 5 the marked distractor uses badShapeIndex as its form
                // index; every other distractor, and all of them for other forms, use ShapeIndex.
                if (ShapeIndex == 0 || ShapeIndex == 2 || ShapeIndex == 3 || ShapeIndex == 5 )
                {

                    if (i == badCircleIndex)
                    {
                        

                        ObjectSequence offsetCircChldShpes = circles[i].GetComponentInChildren<ObjectSequence>();
                        offsetCircChldShpes.setCurrentChildIndex(badShapeIndex);

                        ObjectSequence offsetCircShapesToColor = offsetCircChldShpes.CurrentChild.GetComponent<ObjectSequence>();

                        badCircleRnd = new Randomizer(0, offsetCircShapesToColor.transform.childCount - 1);
                        int preRand = 0;
                        // This child only has to differ from the answer child Index.
                        do
                        {
                            preRand = badCircleRnd.getRandom();
                        } while (preRand == Index);
                        offsetCircShapesToColor.setCurrentChildIndex(preRand);
                    }else
                    {
                        ObjectSequence childCst = circles[i].GetComponentInChildren<ObjectSequence>(); 
                        childCst.setCurrentChildIndex(ShapeIndex);

                        ObjectSequence childShapeTC = childCst.CurrentChild.GetComponent<ObjectSequence>();
                        badCircleRnd = new Randomizer(0, childShapeTC.transform.childCount - 1);
                        int preRand = 0;
                        // Redraws until the child differs from the answer and from every child
                        // already given to a distractor this round, so the form needs more
                        // children than those excluded.
                        do
                        {
                            preRand = badCircleRnd.getRandom();
                        } while ((preRand == Index) || usedFormCollors.Contains(preRand));
                        usedFormCollors.Add(preRand);
                        childShapeTC.setCurrentChildIndex(preRand);

                    }

                }else
                {
                    ObjectSequence childCst = circles[i].GetComponentInChildren<ObjectSequence>();
                    childCst.setCurrentChildIndex(ShapeIndex);

                    ObjectSequence childShapeTC = childCst.CurrentChild.GetComponent<ObjectSequence>();
                    badCircleRnd = new Randomizer(0, childShapeTC.transform.childCount - 1);
                    int preRand = 0;
                    do
                    {
                        preRand = badCircleRnd.getRandom();
                    } while ((preRand == Index) || usedFormCollors.Contains(preRand));
                    usedFormCollors.Add(preRand);
                    childShapeTC.setCurrentChildIndex(preRand);
                }



                
            }
        }
        
        // Slides the row in once every slot is set; showCircles, started at the top, opens input
        // on its own timing.
        StartCoroutine(showShapes());



    }

    /// <summary>
    /// Builds round type 1 with five visible slots plus the gap. Slots 0 and 1 get random forms and
    /// children recorded in shapeCurrentIndex and usedIndex, and slot 2's form and child are copied
    /// onto the answer circle.
    /// </summary>
    void DoSecundSequence()
    {
        maxShapes = 3;
        // Slot 2 is the answer slot. Slots 0 and 1 are the random pair that slots 3 and
        // 4 repeat, so the row reads A B C A B, and the gap in slot 5 takes C.
        int childIndex = 0,answerSlot = 2;
        StartCoroutine(showCircles());
        for (int i = 0; i < maxShapes; i++)
        {
            if (i != answerSlot)
            {
                // Forms here may repeat each other or the answer; only the answer circle's
                // position is constrained.
                ShapeIndex = shapeRandom.getRandom();
                shapeCurrentIndex.Add(ShapeIndex);
                shapes[i].gameObject.SetActive(true);
                shapes[i].setCurrentChildIndex(ShapeIndex);

                ObjectSequence childshape = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
                badShapeChildRandom = new Randomizer(0, childshape.transform.childCount - 1);
                childIndex = badShapeChildRandom.getRandom();
                usedIndex.Add(childIndex);
                childshape.setCurrentChildIndex(childIndex);

            }else
            {
                int gShapeIndex = shapeRandom.getRandom();
                usedShapes.Add(gShapeIndex);
                shapes[i].gameObject.SetActive(true);
                shapes[i].setCurrentChildIndex(gShapeIndex);
                ObjectSequence childshape = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
                goodChildSeqRandom = new Randomizer(0, childshape.transform.childCount - 1);
                int Index = goodChildSeqRandom.getRandom();
                childshape.setCurrentChildIndex(Index);

                Debug.Log("Forma buna este: " + shapes[i].CurrentChild.name);

                do
                {
                    goodCircleIndex = CircleRandom.getRandom();
                } while (goodCircleIndex == lastUsedPosition);

                lastUsedPosition = goodCircleIndex;

                ObjectSequence gChildSeqGC = circles[goodCircleIndex].GetComponentInChildren<ObjectSequence>();
                gChildSeqGC.setCurrentChildIndex(gShapeIndex);

                gChildSeqGC.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(Index);

            }
        }

        int badCircleIndex = 0;

        // Same draw range as in DoFirstSequence.
        do
        {
            badCircleIndex = Random.Range(0, circles.Length - 1);
        } while (badCircleIndex == goodCircleIndex);

        // Slots 3 and 4 copy the form and child of slots 0 and 1 in order. This reads the
        // shapeCurrentIndex and usedIndex entries added above, through the repeat cursors, which
        // Restore resets to 0.
        for (int i = maxShapes; i < maxShapes + 2; i++)
        {
            shapes[i].gameObject.SetActive(true);
            shapes[i].setCurrentChildIndex(shapeCurrentIndex[repeatShapeCursor]);
            ObjectSequence childshape = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
            childshape.setCurrentChildIndex(usedIndex[repeatChildCursor]);
            repeatChildCursor++;
            repeatShapeCursor++;
        }

        for (int i = 0; i < circles.Length; i++)
        {
            int collor = circleCollorsRandom.getRandom();
            for (int j = 0; j < 4; j++)
            {
                circles[i].transform.GetChild(collor).gameObject.SetActive(true);
            }

            if (i != goodCircleIndex)
            {
                // The marked distractor shows slot 0's form and child exactly, a pair already
                // visible in the row.
                if (i == badCircleIndex)
                {
                    ObjectSequence offsetCircChldShpes = circles[badCircleIndex].GetComponentInChildren<ObjectSequence>();
                    offsetCircChldShpes.setCurrentChildIndex(shapes[0].CurrentChildIndex);

                    ObjectSequence offsetCircShapesToColor = offsetCircChldShpes.CurrentChild.GetComponent<ObjectSequence>();

                    badCircleRnd = new Randomizer(0, offsetCircShapesToColor.transform.childCount - 1);
                    offsetCircShapesToColor.setCurrentChildIndex(usedIndex[0]);


                }else
                {
                    // Other distractors use ShapeIndex, which after the loop holds slot 1's form,
                    // with children kept distinct from each other through usedFormCollors.
                    ObjectSequence childCst = circles[i].GetComponentInChildren<ObjectSequence>();
                    childCst.setCurrentChildIndex(ShapeIndex);

                    ObjectSequence childShapeTC = childCst.CurrentChild.GetComponent<ObjectSequence>();
                    badCircleRnd = new Randomizer(0, childShapeTC.transform.childCount - 1);
                    int preRand = 0;
                    do
                    {
                        preRand = badCircleRnd.getRandom();
                    } while (usedFormCollors.Contains(preRand));
                    usedFormCollors.Add(preRand);
                    childShapeTC.setCurrentChildIndex(preRand);
                }
                

            }
        }

        StartCoroutine(showShapes());
    }

    /// <summary>
    /// Builds round type 2: slots 0 to 2 take three different forms, slot 3 takes a fourth form as
    /// the answer, slots 4 to 6 repeat 0 to 2, and the gap in slot 7 takes slot 3, so the row reads
    /// A B C D A B C and the answer is D.
    /// </summary>
    void DoThirdSequence()
    {
        maxShapes = 4;
        int answerSlot = 3;

        StartCoroutine(showCircles());
        for (int i = 0; i < maxShapes; i++)
        {
            if (i != answerSlot)
            {
                // Redraws until no earlier slot uses the form; with the answer also distinct,
                // shapeRandom must be able to yield at least four different values.
                // shapeCurrentIndex starts empty because Restore cleared it.
                do
                {
                    ShapeIndex = shapeRandom.getRandom();
                } while (shapeCurrentIndex.Contains(ShapeIndex));
                
                shapeCurrentIndex.Add(ShapeIndex);
                shapes[i].gameObject.SetActive(true);
                shapes[i].setCurrentChildIndex(ShapeIndex);

                ObjectSequence childshape = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
                badShapeChildRandom = new Randomizer(0, childshape.transform.childCount - 1);
                int childIndex = badShapeChildRandom.getRandom();
                usedIndex.Add(childIndex);
                childshape.setCurrentChildIndex(childIndex);
                
            }
            else
            {
                int gShapeIndex = 0;
                do
                {
                    gShapeIndex = shapeRandom.getRandom();
                } while (shapeCurrentIndex.Contains(gShapeIndex));

                usedShapes.Add(gShapeIndex);
                shapes[i].gameObject.SetActive(true);
                shapes[i].setCurrentChildIndex(gShapeIndex);
                ObjectSequence childshape = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
                goodChildSeqRandom = new Randomizer(0, childshape.transform.childCount - 1);
                int Index = goodChildSeqRandom.getRandom();
                childshape.setCurrentChildIndex(Index);

                Debug.Log("Forma buna este: " + shapes[i].CurrentChild.name);

                do
                {
                    goodCircleIndex = CircleRandom.getRandom();
                } while (goodCircleIndex == lastUsedPosition);

                lastUsedPosition = goodCircleIndex;

                ObjectSequence gChildSeqGC = circles[goodCircleIndex].GetComponentInChildren<ObjectSequence>();
                gChildSeqGC.setCurrentChildIndex(gShapeIndex);

                gChildSeqGC.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(Index);
                
            }
        }

        // Copies entries 0, 1 and 2 of both lists into slots 4, 5 and 6 through the repeat
        // cursors.
        for (int i = maxShapes; i < maxShapes + 3; i++)
        {
            shapes[i].gameObject.SetActive(true);
            shapes[i].setCurrentChildIndex(shapeCurrentIndex[repeatShapeCursor]);
            ObjectSequence childshape = shapes[i].CurrentChild.GetComponent<ObjectSequence>();
            childshape.setCurrentChildIndex(usedIndex[repeatChildCursor]);
            repeatChildCursor++;
            repeatShapeCursor++;
        }


        // k and uColl advance together over non-answer circles only, so each distractor shows one
        // of slots 0 to 2 exactly. Example with four circles and the answer on circle 1: circles
        // 0, 2 and 3 show A, B and C. shapeCurrentIndex holds three entries, so at most three
        // circles can be non-answer circles here.
        int k = 0;
        int uColl = 0;
        for (int i = 0; i < circles.Length; i++)
        {
            int collor = circleCollorsRandom.getRandom();
            for (int j = 0; j < 4; j++)
            {
                circles[i].transform.GetChild(collor).gameObject.SetActive(true);
            }

            if (i != goodCircleIndex)
            {
                ObjectSequence childCst = circles[i].GetComponentInChildren<ObjectSequence>();
                childCst.setCurrentChildIndex(shapeCurrentIndex[k]);

                ObjectSequence childShapeTC = childCst.CurrentChild.GetComponent<ObjectSequence>();
                badCircleRnd = new Randomizer(0, childShapeTC.transform.childCount - 1);
              
                childShapeTC.setCurrentChildIndex(usedIndex[uColl]);
                uColl++;
                k++;
               
            }
        }

        StartCoroutine(showShapes());
    }

    /// <summary>
    /// Lowers every slot by 2 units, one every 0.2 seconds, inactive ones included. The offset is
    /// relative to the current position, so each call must be matched by a hideShapes raise or the
    /// slots drift.
    /// </summary>
    IEnumerator showShapes()
    {
        // Shape show animation
        for (int i = 0; i < shapes.Length; i++)
        {
            Vector3 cPosition = new Vector3(shapes[i].transform.position.x, shapes[i].transform.position.y - 2.0f);

            shapes[i].transform.DOMove(cPosition, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.2f);
        }
        
    }

    /// <summary>
    /// Example with four circles: the first grow starts at 0.2 seconds and input opens at 0.6
    /// seconds, while the last grow is still running.
    /// </summary>
    IEnumerator showCircles()
    {
        yield return new WaitForSeconds(0.2f);
        // Circles show animation
        for (int i = 0; i < circles.Length; i++)
        {
            circles[i].transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(0.1f);
        }
        canClick = true;
    }

    /// <summary>
    /// Waits one second so the reveal stays visible, then shrinks every circle, including the one
    /// scaled to 0.6 in the gap.
    /// </summary>
    IEnumerator HideCirlces()
    {
        yield return new WaitForSeconds(1.0f);
        // Circles hide animation
        for (int i = 0; i < circles.Length; i++)
        {
            circles[i].transform.DOScale(0, 0.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.01f);
        }
      
    }

    /// <summary>
    /// Raises each slot by 2 units, one every 0.2 seconds, reversing showShapes.
    /// </summary>
    IEnumerator hideShapes()
    {
        // Shape Hide animation
        for (int i = 0; i < shapes.Length; i++)
        {
            Vector3 cPosition = new Vector3(shapes[i].transform.position.x, shapes[i].transform.position.y + 2.0f);

            shapes[i].transform.DOMove(cPosition, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.2f);
        }
       
    }
}
