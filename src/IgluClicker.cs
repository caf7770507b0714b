/*
 * Runs a letter-matching round. Each ObjectSequence in letters gets a drawn letter, its sample
 * image shows one picture for it, and three more pictures per letter are shuffled onto bricks. The
 * player clicks a brick to select it, then clicks a target; targets come in groups of three per
 * letter. A match sends the brick flying into the igloo, and a miss costs a life. The shared
 * currentBrick links the two click handlers, and the win check waits for each placement's particle
 * effect to finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRio.GameUtil;
 using SelbeRio.Interface;
using SelbeRio.Visual;
using SelbeRio.Sound;
using SelbeRio.Events;
using SelbeRio.Common;

public class IgluClicker : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public ObjectSequence[] letters;
    public GameObject[] igluBiultBricks;
    public IgluBrick[] igluBricks;
    public IgluImage[] sampleImages;
    public GameObject[] clickTargets;
    public ParticleSystemCleaner goodEffectPrefab;

    List<IcePair> randomPairs;
    Randomizer letterRandom;
    Randomizer[] imageRandoms;
    IgluBrick currentBrick;
    int placed;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        randomPairs = new List<IcePair>();
        // One Randomizer over letters[0]'s child count serves every letter sequence.
        letterRandom = new Randomizer(letters[0].children, false);
        imageRandoms = new Randomizer[letters.Length];
        for (int i = 0; i < letters.Length; i++)
        {
            ObjectSequence os = letters[i];
            os.setCurrentChildIndex(letterRandom.getRandom(false));

            // Each letter gets its own picture Randomizer, built from the image set its sample
            // holds for that letter.
            imageRandoms[i] = new Randomizer(sampleImages[i].allImages[os.CurrentChildIndex], false);

            IcePair p = new IcePair(os.CurrentChildIndex, imageRandoms[i].getRandom(false));
            sampleImages[i].activateImage(p);

            for (int j = 0; j < 3; j++)
            {
                randomPairs.Add(new IcePair(os.CurrentChildIndex, imageRandoms[i].getRandom(false)));
            }
        }

        ArrayUtils.randomizeList<IcePair>(ref randomPairs);

        // Bricks are filled by index from the shuffled list, so igluBricks needs at least three
        // entries per letter.
        for(int i = 0; i < randomPairs.Count; i++)
        {
            IgluBrick b = igluBricks[i];
            b.image.activateImage(randomPairs[i]);
            b.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doBrickClick;
        }

        foreach(GameObject go in clickTargets)
        {
            go.AddComponent<MouseEventSystem>().MouseEvent += doTargetClick;
        }
    }

    void doBrickClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.DOWN)
        {
            // Destroyed bricks compare equal to null and are skipped. Only the clicked brick keeps
            // an outline, and clicking the brick that is already outlined removes the outline and
            // clears the selection.
            foreach(IgluBrick b in igluBricks)
            {
                if(b != null)
                {
                    if(target == b.gameObject)
                    {
                        currentBrick = b;
                        if(b.outline.activeSelf)
                        {
                            b.outline.SetActive(false);
                            currentBrick = null;
                            return;
                        }
                    }

                    b.outline.SetActive(target == b.gameObject);
                }
            }
        }
    }

    void doTargetClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.DOWN && currentBrick != null)
        {
            int ind = System.Array.IndexOf(clickTargets, target);
            // Targets are grouped three per letter. For ind 0 to 2, the ceiling of 0.33 to 1.0 is
            // 1, minus 1 gives letter 0. For ind 3, ceil(1.33) - 1 gives letter 1.
            int letterIndex = Mathf.CeilToInt((ind + 1) / 3.0f) - 1;
            
            if(letters[letterIndex].CurrentChildIndex == currentBrick.image.CurrentPair.letterIndex)
            {
                Debug.Log("Good click!");
                sManager.Play(goodFXClip);

                target.SetActive(false);

                StartCoroutine(doBrickAnim(currentBrick, target, ind));
                // Its clicks are turned off and the selection cleared at once, so the brick cannot
                // be picked and placed again while it is still animating.
                currentBrick.GetComponent<MouseEventSystem>().enabled = false;
                currentBrick = null;

                placed++;
            }
            else
            {
                Debug.Log("Bad click!");
                sManager.Play(badFXClip);

                if (lifeHUD.decreaseLifes() <= 0)
                {
                    StopAllCoroutines();
                    Debug.Log("END GAME BAD");
                    die(0);
                }
            }
        }
    }

    /// <summary>
    /// The brick moves and halves in size over 0.5 s. The burst appears at 0.4 s, and at 0.6 s the
    /// built brick with the same target index shows the same picture. Then the loose brick is
    /// destroyed.
    /// </summary>
    IEnumerator doBrickAnim(IgluBrick brick, GameObject target, int clickedIndex)
    {

        brick.transform.DOMove(target.transform.position, 0.5f).SetEase(Ease.Linear);
        brick.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f);
        yield return new WaitForSeconds(0.4f);

        
        Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity).ParticleSystemDone += goodEffectDone;
        yield return new WaitForSeconds(0.2f);

        igluBiultBricks[clickedIndex].SetActive(true);
        igluBiultBricks[clickedIndex].GetComponentInChildren<IgluImage>().activateImage(brick.image.CurrentPair);


        Destroy(brick.gameObject);
    }

    void goodEffectDone(ParticleSystemEvent target)
    {

        // Runs when each burst ends, so the win comes only once placed reaches the brick count and
        // the last placement's effect has finished.
        if(placed >= igluBricks.Length)
        {
            Debug.Log("End game good!");
            die(1);
        }
    }
}
