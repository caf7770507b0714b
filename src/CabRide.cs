using UnityEngine;
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Visual;
using System.Collections;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using System.Collections.Generic;

/// <summary>
/// Holds the cab's rider and destination sequences plus the three fixed stops it moves between on
/// each question.
/// </summary>
public class Cab : MonoBehaviour
{
    public ObjectSequence animals;
    public ObjectSequence homes;

    public GameObject sadFace;

    [ReadOnly]
    public Vector3 topPosition = new Vector3(-14.26f, 5.76f, 0);
    [ReadOnly]
    public Vector3 parkedPosition = new Vector3(5.38f, 0.05f, 0);
    [ReadOnly]
    public Vector3 driveOffdPosition = new Vector3(13.7f, -2.04f, 0);
}

public class CabRide : MainGameScript
{
    /// <summary>
    /// The life HUD component
    /// </summary>
    public LifeHUD lifeHUD;

    /// <summary>
    /// The good clip sound to play
    /// </summary>
    public AudioClip goodFX;
    /// <summary>
    /// The bad clip sound to play
    /// </summary>
    public AudioClip badFX;
    /// <summary>
    /// Audio clip to play for Question
    /// </summary>
    public AudioClip[] speechFX;

    public GameObject relistenBtn;
    /// <summary>
    /// The animal ObjectSequence for the cab
    /// </summary>
    public ObjectSequence[] animals;
    /// <summary>
    /// The cab component
    /// </summary>
    public Cab cab;
    /// <summary>
    /// An animal random number generator
    /// </summary>
    public Randomizer animalRandom;
    /// <summary>
    /// A good index random number generator
    /// </summary>
    public Randomizer goodIndexRandom;
    /// <summary>
    /// Prefab for bad clicks
    /// </summary>
    public ParticleSystemCleaner badEffectPrefab;
    /// <summary>
    /// How many questions were asked
    /// </summary>
    [ReadOnly]
    public int asked = 0;
    /// <summary>
    /// WHen true we accept valid clicks
    /// </summary>
    bool canClick = false;
    /// <summary>
    /// good home index value
    /// </summary>
    int goodIndex;

    public int toAsk = 5;

    List<int> askedAnimals = new List<int>();

    TimeCalculator tCalc;

    List<GameObject> badClicks;
    /// <summary>
    /// Instance of the SoundManager
    /// </summary>
    SoundManager sManager;
    /// <summary>
    /// Good effect sound clip
    /// </summary>
    SoundClip goodFXClip;
    /// <summary>
    /// Bad effect sound clip
    /// </summary>
    SoundClip badFXClip;
    SoundClip[] speechFXClip;

    AudibleSound reListenSound;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        //add the audio clips to the sound manager an get sound clips
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // speechFXClip is indexed by the animal child index, so speechFX needs one clip per animal
        // in the same order.
        speechFXClip = new SoundClip[speechFX.Length];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }

        //create a random number generator to determine which of the animals should move/result
        animalRandom = new Randomizer(animals[0].children, false);
        //create a random number generator to decide which animal/home pair get the hit
        goodIndexRandom = new Randomizer(animals, false);
        // Tween durations below come from distance, so the cab drives at a steady speed whatever
        // its start point.
        tCalc = new TimeCalculator(1f, 0.2f);

        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent+= RelistenButtonClicked;

        //put the first question
        putQ();
    }

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // Replays the current request only if it has stopped, so repeated presses never
                // overlap the voice.
                if (reListenSound != null)
                {
                    if(!reListenSound.isPlaying)
                    {
                        reListenSound.Play();
                    }
                }
                else
                {
                    reListenSound = sManager.Play(speechFXClip[goodIndex]);
                }
            }
        }
    }

    /// <summary>
    /// Choose which animal is the good one for this question
    /// </summary>
    void putQ()
    {
        // asked rises at the end of each putQ, so after toAsk questions the next call ends the
        // game with a win.
        if (asked >= toAsk)
        {
            Debug.Log("end game good!");
            die(1);
            return;
        }

        //reset the randomizer as it could have some compiled rules from before
        animalRandom.randomRule.Reset();
        //randomize the three animals
        foreach (ObjectSequence s in animals)
        {
            s.setCurrentChildIndex(animalRandom.getRandom(false));
        }
        //select a random good index
        goodIndex = animals[goodIndexRandom.getRandom(false)].CurrentChildIndex;

        //setup mouse events on the animals
        foreach (ObjectSequence o in animals)
        {
            MouseEventSystem mMES = o.CurrentChild.GetComponent<MouseEventSystem>();
            // The handler is added only when no MouseEventSystem exists yet, so a click is never
            // handled twice.
            if (mMES == null)
            {
                o.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += doAnimalClick;
            }
        }

        //remove all bad clicks
        badClicks = new List<GameObject>();
        //set the home to the corresponding good animal
        cab.homes.setCurrentChildIndex(goodIndex);
        //animate cab entering the scene
        StartCoroutine(doCabEnterAnimation());
        //make sure the right animal is on the cab
        cab.animals.setCurrentChildIndex(goodIndex);
        //turn of the animal
        cab.animals.gameObject.SetActive(false);

        askedAnimals.Add(goodIndex);
        asked++;
    }

    /// <summary>
    /// A MouseEvent to check if the animal that was
    /// clicked was the good one or if we need to react to a bad click
    /// </summary>
    /// <param name="target">The GameObject that was clicked</param>
    /// <param name="type">The MouseEvent type</param>
    void doAnimalClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick == false)
            {
                Debug.Log("cant click yet!");
                return;
            }
            ObjectSequence os = target.transform.parent.GetComponent<ObjectSequence>();
            // Correct when the clicked animal matches goodIndex; the target's parent must hold the
            // ObjectSequence.
            if (os.CurrentChildIndex == goodIndex)
            {
                sManager.Play(goodFXClip);

                Debug.Log("Good click");
                cab.animals.gameObject.SetActive(true);
                cab.sadFace.SetActive(false);
                // Clicks stay blocked until the next cab has parked and the request has played
                // again.
                canClick = false;
                StartCoroutine(doCabExitAnimation());

                //remove the clicked animal to keep it looking cleaner
                target.SetActive(false);
                
                
            }
            else
            {
                if (!badClicks.Contains(target))
                {
                    sManager.Play(badFXClip);

                    badClicks.Add(target);

                    cab.sadFace.SetActive(true);

                    Instantiate(badEffectPrefab, target.transform.position, Quaternion.identity);

                    Debug.Log("Bad click");
                    // Only the first wrong click on each animal costs a life; reaching zero lives
                    // ends the game with a loss.
                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD");
                        die(0);
                        return;
                    }
                }
            }
        }
    }
    
    //some animation functions
    IEnumerator doCabEnterAnimation()
    {

        float tweenDuration = tCalc.calcTime(cab.transform.position, cab.parkedPosition);

        cab.transform.DOMove(cab.parkedPosition, tweenDuration).SetEase(Ease.Linear);

        yield return new WaitForSeconds(tweenDuration);

        // Stops any replay still running so the new request starts alone, then opens clicks.
        if (reListenSound != null && reListenSound.isPlaying)
        {
            reListenSound.Stop();
        }

        reListenSound = sManager.Play(speechFXClip[goodIndex]);
        canClick = true;
    }

    IEnumerator doCabExitAnimation()
    {
        float tweenDuration = tCalc.calcTime(cab.transform.position, cab.driveOffdPosition);

        cab.transform.DOMove(cab.driveOffdPosition, tweenDuration).SetEase(Ease.Linear);

        yield return new WaitForSeconds(tweenDuration);

        // The cab jumps back to its start point so the next entry tween drives in from there.
        cab.transform.position = cab.topPosition;

        putQ();
    }   
}
