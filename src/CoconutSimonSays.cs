/*
 * Runs a memory game: two birds knock on a sequence of coconuts and the player clicks them back in
 * order. putQ builds each sequence and playAnimation starts the knocking coroutine, which opens
 * coconut clicks after the last knock and, once both birds are home, sets canAskNext and shows the
 * replay button. coconutClick checks clicks against the sequence, costs a life per wrong coconut
 * and queues the next sequence after a full match. Sequences lengthen over rounds; die(1) follows
 * passing maxDificulty and die(0) running out of lives.
 */
using DG.Tweening;
using SelbeRio;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoconutSimonSays : SelbeRio.Interface.MainGameScript
{
    //========================================
    //              PUBLIC VARS
    //========================================
    public LifeHUD lifeHud;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public Coconut[] allCoconuts;
    public GameObject leftBigBird;
    public GameObject leftBigBirdRotator;
    public GameObject rightBigBird;
    public GameObject rightBigBirdRotator;
    public  GameObject replayButton;

    //========================================
    //              PRIVATE VARS
    //========================================

    private Randomizer coconutRandom;
    private Vector3 leftBigBirdInitialPosition;
    private Vector3 leftBigBirdRotatorLocalPosition;
    private Vector3 rightBigBirdInitialPosition;
    private Vector3 rightBirdRotatorLocalPosition;
    private int currentQuestionIndex;
    private TimeCalculator tCalc = new TimeCalculator(1, 0.2f);
    private const float ROTATE_SPEED = 0.2f;
    /// <summary>
    /// canClick opens coconut clicks; canAskNext stays false from the start of an animation until
    /// both birds are back home, and putQ and the replay button wait on it.
    /// </summary>
    private bool canClick = false;
    private bool canAskNext = true;
    private int[] questions;
    /// <summary>
    /// Position within questions of the next coconut the player must click.
    /// </summary>
    private int clickIndex;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;

    /// <summary>
    /// Coconuts clicked wrongly since the last correct click or new sequence; each of them costs a
    /// life only once.
    /// </summary>
    List<Coconut> badCoconuts;

    /// <summary>
    /// With the defaults the sequence length is 2 for rounds 1 and 2, 3 for rounds 3 and 4, and 4
    /// for rounds 5 and 6; round 7 would need 5, which exceeds maxDificulty and ends the game won.
    /// </summary>
    public int maxDificulty = 4, currentCount = 2, stepDificultyAfter = 3;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        // Home positions of both birds and the rotators' local offsets, used to send birds back
        // and to restore each rotator after a knock reparents it.
        leftBigBirdInitialPosition = this.leftBigBird.transform.position;
        leftBigBirdRotatorLocalPosition = this.leftBigBirdRotator.transform.localPosition;
        rightBigBirdInitialPosition = this.rightBigBird.transform.position;
        rightBirdRotatorLocalPosition = this.rightBigBirdRotator.transform.localPosition;
        foreach (Coconut coconut in allCoconuts)
            coconut.gameObject.AddComponent<CoconutEvent>().MouseEvent += coconutClick;

        this.coconutRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(allCoconuts, false);

        putQ();

        replayButton.AddComponent<MouseEventSystem>().MouseEvent += ReplayButtonClicked;
    }

    private void ReplayButtonClicked(GameObject target, MouseEventType type)
    {
        // Replay needs both flags, so it is ignored while an animation runs; it knocks the same
        // questions again and resets the player's progress to the first coconut.
        if (type == MouseEventType.CLICK)
            if (canAskNext && canClick)
            {
                sManager.Play(clickFXClip);
                playAnimation();
            }
    }

    void coconutClick(Coconut target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
            if (canClick)
            {
                // questions holds indices into allCoconuts, so the clicked coconut is compared
                // with the one expected at clickIndex.
                if (allCoconuts[questions[clickIndex]] == target)
                {
                    sManager.Play(clickFXClip);
                    target.doHighLight(1);
                    Debug.Log("good click!");
                    clickIndex++;
                    // A correct click clears the wrong-click list, so a coconut clicked wrongly
                    // before can cost a life again.
                    badCoconuts = new List<Coconut>();
                    if (clickIndex >= questions.Length)
                    {
                        sManager.Play(goodFXClip);
                        canClick = false;
                        // The next sequence comes after one second; putQ itself waits longer if
                        // the birds are still flying home.
                        Invoke("putQ", 1);
                    }
                }
                else if (!badCoconuts.Contains(target))
                {
                    badCoconuts.Add(target);

                    sManager.Play(badFXClip);
                    Debug.Log("bad click!");

                    if (lifeHud.decreaseLifes() <= 0) {
                        Debug.Log("END GAME BAD");
                        this.die(0);
                        return;
                    }
                }
            }
    }

    void putQ()
    {
        // canAskNext is false while an animation runs, so putQ polls every 0.1 seconds until the
        // birds are home.
        if (canAskNext)
        {
            badCoconuts = new List<Coconut>();
                currentQuestionIndex++;
            // currentQuestionIndex counts rounds at the current length; reaching
            // stepDificultyAfter resets it to 1 and adds one coconut to the sequence.
            if (currentQuestionIndex >= stepDificultyAfter)
            {
                currentQuestionIndex = 1;
                currentCount++;

                if (currentCount > maxDificulty)
                {
                    this.die(1);
                    Debug.Log("end game good");
                    return;
                }
            }
            questions = new int[currentCount];
            for (int index = 0; index < questions.Length; index++)
            {
                // Each entry is an index into allCoconuts drawn from coconutRandom.
                questions[index] = coconutRandom.getRandom();
            }
            playAnimation();
        }
        else
            Invoke("putQ", 0.1f);
    }

    void playAnimation()
    {
        StartCoroutine(knockOnCoconuts(questions));
        // Coconut clicks are blocked until the knocks end, and replay clicks until the animation
        // sets canAskNext again.
        canClick = false;
        canAskNext = false;
        this.replayButton.SetActive(false);
        // Every animation restarts the player's progress, including a replay after some coconuts
        // were already matched.
        clickIndex = 0;
    }

    IEnumerator knockOnCoconuts(int[] coconutIndex)
    {
        //Knock...
        GameObject lastBird = null;

        for (int i = 0; i < coconutIndex.Length; i++)
        {
            GameObject bird;
            Vector3 birdRotatorOriginalPosition;
            GameObject rotator;
            Vector3 opositeOriginalPosition;
            float rotationValue;

            // Coconuts at indices 0 to 4 are knocked by the left bird with a -5 degree tilt, all
            // others by the right bird with +5.
            if (coconutIndex[i] <= 4)
            {
                bird = leftBigBird;
                birdRotatorOriginalPosition = leftBigBirdRotatorLocalPosition;
                rotator = leftBigBirdRotator;
                opositeOriginalPosition = this.rightBigBirdInitialPosition;
                rotationValue = -5;
            }
            else
            {
                bird = rightBigBird;
                birdRotatorOriginalPosition = rightBirdRotatorLocalPosition;
                rotator = rightBigBirdRotator;
                opositeOriginalPosition = leftBigBirdInitialPosition;
                rotationValue = 5;
            }

            // When the knocking bird changes, the previous bird first flies back home;
            // opositeOriginalPosition holds the home of the bird not chosen, which is the previous
            // one.
            if (lastBird != bird)
            {
                if (lastBird != null)
                {
                    float opositeMoveDuration = tCalc.calcTime(lastBird.transform.position, opositeOriginalPosition);
                    lastBird.transform.DOMove(opositeOriginalPosition, opositeMoveDuration).SetEase(Ease.Linear);
                    yield return new WaitForSeconds(opositeMoveDuration);
                }

            }
            lastBird = bird;

            Vector3 targetPosition = allCoconuts[coconutIndex[i]].transform.position;

            float moveDuration = tCalc.calcTime(bird.transform.position, targetPosition);
            bird.transform.DOMove(targetPosition, moveDuration).SetEase(Ease.Linear);

            yield return new WaitForSeconds(moveDuration);

            // The bird goes under the detached rotator so that turning the rotator tilts the bird
            // around the rotator's position rather than the bird's own.
            rotator.transform.parent = null;
            bird.transform.parent = rotator.transform;

            // Two yoyo loops of ROTATE_SPEED tilt out and back in 0.4 seconds, matching the
            // highlight and the wait below.
            rotator.transform.DORotate(new Vector3(0, 0, rotationValue), ROTATE_SPEED, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
           
            allCoconuts[coconutIndex[i]].doHighLight(0.4f);

            yield return new WaitForSeconds(0.4f);
            // Restores the hierarchy with the rotator as the bird's child, clears the tilt and
            // puts the rotator back at its stored local offset.
            bird.transform.parent = null;
            rotator.transform.parent = bird.transform;
            bird.transform.eulerAngles = Vector3.zero;
            rotator.transform.localPosition = birdRotatorOriginalPosition;

        }

        //click allow..
        canClick = true;
        // Coconut clicks open as soon as the last knock ends while both birds fly home; the wait
        // uses the longer flight, so canAskNext is set only once both have arrived.
        float leftDuration = tCalc.calcTime(leftBigBird.transform.position, leftBigBirdInitialPosition);
        leftBigBird.transform.DOMove(leftBigBirdInitialPosition, leftDuration);
        float rightDuration = tCalc.calcTime(rightBigBird.transform.position, rightBigBirdInitialPosition);
        rightBigBird.transform.DOMove(rightBigBirdInitialPosition, rightDuration);

        yield return new WaitForSeconds(leftDuration > rightDuration ? leftDuration : rightDuration);

        canAskNext = true;
        this.replayButton.SetActive(true);

    }

}
