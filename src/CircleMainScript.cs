/*
 * Runs a number-range round game. Each round picks a "greater than" or "less than" condition and a
 * MinIndex and MaxIndex, fills goodNumbers with every integer strictly between them, and speaks
 * the instruction through SaySpeech. CircleTransform then keeps sending a numbered, randomly
 * colored circle across the screen while DelfinJumpingScript lets the player make the dolphin
 * jump. DelfinEntered scores each hit against goodNumbers and costs a life on a miss. A round ends
 * once every good number has been hit, and DoStart is invoked again until ToAsk rounds have been
 * asked (die(1)) or lives run out (die(0)).
 */
using SelbeRio;
using SelbeRio.BoardUtil;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Util;
using SelbeRio.Visual;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using SelbeRio.ScoreUtil;
using SelbeRio.Logging;

public class CircleMainScript : MainGameScript
{

    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip[] numbersSpeechFX;
    public AudioClip[] speechFX;

    public GameObject reListenBtn;

    public GameObject CircleNumber;
    public ObjectSequence Number;

    /// <summary>
    /// Picks ConditionIndex, which SaySpeech and DoStart read as 0 for the first condition and as
    /// anything else for the second.
    /// </summary>
    Randomizer getConditionRandom;
    public GameObject goodEffect;
    public GameObject badEffect;

    public ObjectSequence[] circlesColorSequence;
    Randomizer circlesRandomColor;

    Randomizer getRandomNumberForFirstCondition;
    Randomizer getRandomNumberForSecondCondition;
    Randomizer indexRandom;

    /// <summary>
    /// Numbers still to be hit this round: CircleTransform keeps sending circles while this list is
    /// not empty, and DelfinEntered moves each hit number into usedGoodNumbers.
    /// </summary>
    List<int> goodNumbers = new List<int>();
    /// <summary>
    /// Good numbers already hit this round. CircleTransform never shows them again and clears the
    /// list when the round ends.
    /// </summary>
    List<int> usedGoodNumbers = new List<int>();

    int ConditionIndex;
    int MaxIndex;
    int MinIndex;
    public int ToAsk;
    [ReadOnly]
    public int Asked;
    bool Started = true;
    /// <summary>
    /// Color of the previous circle, or -1 before the first circle of a round, so that two
    /// consecutive circles never share a color.
    /// </summary>
    int LastColorIndex = -1;

    Vector3 CircleNumberStartPosition;
    Vector3 CircleNumberGoPosition;
    /// <summary>
    /// Number on the circle currently on screen, counted from 1; the Number sequence shows child
    /// index numberSequenceIndex - 1.
    /// </summary>
    int numberSequenceIndex;

    public DelfinJumpingScript dolfin;

    public float delay;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip[] speechFXClip;
    SoundClip[] numbersSpeechFXClip;
    AudibleSound reListenSound;
    bool isSpeechPlaying;
    Coroutine speechCoroutine;

    void Start()
    {
        // The sound manager is reset before its instance is taken, so the clips below are
        // registered afresh for this scene.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        speechFXClip = new SoundClip[speechFX.Length];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }
        numbersSpeechFXClip = new SoundClip[numbersSpeechFX.Length];
        for (int i = 0; i < numbersSpeechFX.Length; i++)
        {
            numbersSpeechFXClip[i] = sManager.addSound(numbersSpeechFX[i], "VOICE");
        }
        reListenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        getConditionRandom = new Randomizer(0, 1);
        circlesRandomColor = new Randomizer(0, 4);
        getRandomNumberForFirstCondition = new Randomizer(1, 6);
        getRandomNumberForSecondCondition = new Randomizer(4, 9);
        CircleNumberStartPosition = CircleNumber.transform.position;
        // Target 24 units left of the start position. The circle is tweened here on each pass and
        // then snapped back to the start.
        CircleNumberGoPosition = new Vector3(CircleNumber.transform.position.x - 24, CircleNumber.transform.position.y);
        CircleNumber.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += DelfinEntered;
        CircleNumber.GetOrAddComponent<MouseEventSystem>().MouseEvent += CircleNumberClicked;

        DoStart();
    }

    /// <summary>
    /// Clicking the circle is a second way to trigger a jump. It acts on mouse release only, and
    /// only while the dolphin allows a jump.
    /// </summary>
    private void CircleNumberClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && dolfin.canClick)
        {
            dolfin.JumpDolphin();
        }
    }

    /// <summary>
    /// Ignores the replay button while any spoken instruction is still running, so two playbacks
    /// never overlap.
    /// </summary>
    void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (isSpeechPlaying)
        {
            return;
        }
        if (type == MouseEventType.UP)
        {
            isSpeechPlaying = true;
            speechCoroutine = StartCoroutine(SaySpeech());
        }
    }

    /// <summary>
    /// Plays the instruction as four clips in sequence, waiting for each clip's length before
    /// starting the next. Number clips are indexed from 1, so number n uses numbersSpeechFXClip[n -
    /// 1]. Example: condition 0 with MinIndex 3 and MaxIndex 7 plays speechFXClip[0], the number
    /// clip at index 2, speechFXClip[1], then the clip at index 6. Condition 1 says MaxIndex first
    /// and MinIndex second.
    /// </summary>
    IEnumerator SaySpeech()
    {
        isSpeechPlaying = true;

        if (ConditionIndex == 0)
        {
            //Numere mai mari decit
            reListenSound = sManager.Play(speechFXClip[0]);
            yield return new WaitForSeconds(reListenSound.Length);
            reListenSound = sManager.Play(numbersSpeechFXClip[MinIndex - 1]);
            yield return new WaitForSeconds(reListenSound.Length);
            reListenSound = sManager.Play(speechFXClip[1]);
            yield return new WaitForSeconds(reListenSound.Length);
            reListenSound = sManager.Play(numbersSpeechFXClip[MaxIndex - 1]);
            yield return new WaitForSeconds(reListenSound.Length);
        }
        else
        {
            //Numere mai mici decit
            reListenSound = sManager.Play(speechFXClip[2]);
            yield return new WaitForSeconds(reListenSound.Length);
            reListenSound = sManager.Play(numbersSpeechFXClip[MaxIndex - 1]);
            yield return new WaitForSeconds(reListenSound.Length);
            reListenSound = sManager.Play(speechFXClip[3]);
            yield return new WaitForSeconds(reListenSound.Length);
            reListenSound = sManager.Play(numbersSpeechFXClip[MinIndex - 1]);
            yield return new WaitForSeconds(reListenSound.Length);
        }
        // Clearing these tells DoStart and the replay button that nothing is playing any more.
        reListenSound = null;
        speechCoroutine = null;
        isSpeechPlaying = false;
    }

    /// <summary>
    /// Scores a pass when the circle's trigger is entered by an object whose name contains
    /// "Delfin". The result depends on whether the circle's current number is still in goodNumbers.
    /// </summary>
    void DelfinEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("Delfin"))
        {
            if (goodNumbers.Contains(numberSequenceIndex))
            {
                Debug.Log("GOOD!!!");

                sManager.Play(goodFXClip);

                Instantiate(goodEffect, CircleNumber.transform.position, Quaternion.identity);
                // Moving the number into usedGoodNumbers keeps CircleTransform from showing it
                // again and brings the round one step closer to its end.
                usedGoodNumbers.Add(numberSequenceIndex);
                goodNumbers.Remove(numberSequenceIndex);
                // Stops the horizontal crossing tween so the lift below can take over. After the
                // lift, the circle is put back at its start position.
                eventTarget.gameObject.transform.DOKill();
                Vector3 NumberLiftPosition = new Vector3(eventTarget.gameObject.transform.position.x, eventTarget.gameObject.transform.position.y + 6);
                eventTarget.gameObject.transform.DOMove(NumberLiftPosition, 1).SetEase(Ease.InOutBack).SetDelay(0.8f).OnComplete(() =>
                {
                    CircleNumber.transform.position = CircleNumberStartPosition;
                });
            }
            else
            {
                Debug.Log("BAD!!!");
                sManager.Play(badFXClip);

                Instantiate(badEffect, CircleNumber.transform.position, Quaternion.identity);
                // When the last life is lost, the pending DoStart Invoke and all coroutines (the
                // round loop and the speech) are cancelled before die(0). The method then returns
                // without lifting the circle.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    CancelInvoke();
                    StopAllCoroutines();

                    Debug.Log("END GAME BAD");
                    die(0);
                    return;
                }
                eventTarget.gameObject.transform.DOKill();
                Vector3 NumberLiftPosition = new Vector3(eventTarget.gameObject.transform.position.x, eventTarget.gameObject.transform.position.y + 6);
                eventTarget.gameObject.transform.DOMove(NumberLiftPosition, 1).SetEase(Ease.InOutBack).SetDelay(0.8f).OnComplete(() =>
                {
                    CircleNumber.transform.position = CircleNumberStartPosition;
                });
            }
        }
    }

    private void DoStart()
    {
        // Once ToAsk rounds have been asked, clearing Started skips the round setup below and the
        // game ends with die(1).
        if (Asked >= ToAsk)
        {
            Started = false;
            dolfin.canClick = false;
            Debug.Log("END GAME GOOD");
            die(1);
        }

        if (Started)
        {
            Debug.Log("Load random combination...");

            ConditionIndex = getConditionRandom.getRandom();
            if (ConditionIndex == 0)
            {
                //Numere mai mari decit
                MinIndex = getRandomNumberForFirstCondition.getRandom();
                // Unity's integer Random.Range excludes its upper bound, so MaxIndex lies between
                // MinIndex + 2 and 9, which leaves at least one number strictly between the two.
                // Example: MinIndex 3 with MaxIndex 7 makes goodNumbers 4, 5 and 6.
                MaxIndex = Random.Range(MinIndex + 2, 10);

                // Any instruction still being spoken is stopped, including its current clip,
                // before the new one starts.
                if (isSpeechPlaying && speechCoroutine != null)
                {
                    StopCoroutine(speechCoroutine);
                    if (reListenSound != null)
                    {
                        reListenSound.Stop();
                    }
                    isSpeechPlaying = false;
                }
                speechCoroutine = StartCoroutine(SaySpeech());

                Debug.Log("Numere mai mari decit: " + MinIndex + " si mai mici decit: " + MaxIndex);
                for (int i = MinIndex + 1; i < MaxIndex; i++)
                {
                    goodNumbers.Add(i);

                }
                StartCoroutine(CircleTransform());
            }
            else
            {
                //Numere mai mici decit
                MaxIndex = getRandomNumberForSecondCondition.getRandom();
                // MaxIndex - 1 is excluded, so MinIndex is at most MaxIndex - 2 and at least one
                // good number lies between the two. Example: for MaxIndex 6, MinIndex is 1 to 4,
                // and MinIndex 2 gives goodNumbers 3, 4 and 5.
                MinIndex = Random.Range(1, MaxIndex - 1);

                if (isSpeechPlaying && speechCoroutine != null)
                {
                    StopCoroutine(speechCoroutine);
                    if (reListenSound != null)
                    {
                        reListenSound.Stop();
                    }
                    isSpeechPlaying = false;
                }
                speechCoroutine = StartCoroutine(SaySpeech());

                Debug.Log("Numere mai mici decit " + MaxIndex + " si mai mari decit " + MinIndex);
                for (int i = MinIndex + 1; i < MaxIndex; i++)
                {
                    goodNumbers.Add(i);

                }
                StartCoroutine(CircleTransform());
            }
            // Circle numbers for this round are drawn from this randomizer. DelfinEntered scores
            // any drawn number that is not in goodNumbers as a miss.
            indexRandom = new Randomizer(MinIndex, MaxIndex);
            Asked++;
        }
    }

    /// <summary>
    /// Round loop: after the initial delay it sends one circle every 6 seconds, each taking 5
    /// seconds to cross, until every good number has been hit. Misses and circles that pass without
    /// a jump only repeat the loop.
    /// </summary>
    private IEnumerator CircleTransform()
    {
        yield return new WaitForSeconds(delay);
        while (goodNumbers.Count != 0)
        {
            do
            {                
                // Redraws until the number has not already been hit this round.
                numberSequenceIndex = indexRandom.getRandom();
            }
            while (usedGoodNumbers.Contains(numberSequenceIndex));

            Number.setCurrentChildIndex(numberSequenceIndex - 1);

            int colorIndex = 0;
            do
            {
                colorIndex = circlesRandomColor.getRandom();
            }
            while (colorIndex == LastColorIndex);
            LastColorIndex = colorIndex;
            for (int i = 0; i < circlesColorSequence.Length; i++)
            {
                circlesColorSequence[i].setCurrentChildIndex(colorIndex);
            }
            CircleNumber.transform.DOMove(CircleNumberGoPosition, 5).SetEase(Ease.Linear).OnComplete(() =>
            {
                CircleNumber.transform.position = CircleNumberStartPosition;
            });
            // Re-enables the dolphin for this pass. DelfinJumpingScript disables it again once the
            // circle has moved past its jump window.
            dolfin.canClick = true;
            yield return new WaitForSeconds(6f);
        }
        // Resets the round state and schedules the next round by name after one second. The
        // CancelInvoke in DelfinEntered can cancel this call.
        usedGoodNumbers.Clear();
        LastColorIndex = -1;
        goodNumbers.Clear();
        Invoke("DoStart", 1f);
    }
}
