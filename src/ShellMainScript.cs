/*
 * Runs a spelling round game. A random object is shown, each letter of its name is placed on a
 * random shell, one other shell becomes a bomb and the rest get decoy letters. DoStart sets up a
 * round and starts showShellsOpenAnimation, which opens the shells and turns on canCollide.
 * OnDolphinEnter then checks each dolphin touch against the next letter in word order, flies
 * correct shells into frames, and takes a life for bombs and decoys. When all letters are
 * collected, the game ends with die(1) or StartNextLevel closes the shells, clears round state and
 * invokes DoStart again. canCollide blocks touches while these animations run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using SelbeRio.GameUtil;
using System.Linq;
using SelbeRio.Visual;
using SelbeRio.Events;
using SelbeRio.Sound;

public class ShellMainScript : SelbeRio.Interface.MainGameScript
{

    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    public GameObject[] shells;
    public GameObject[] scoici;
    private ObjectSequence shellChildLetter;

    public GameObject[] frames;
    public ParticleSystemCleaner bombEffect;

    public Sprite bomb;
    public Sprite shellCircleSprite;

    public ParticleSystemCleaner goodStarEffect;

    public ObjectSequence Objects;
    public Transform ObjectsFramseTransform;
    /// <summary>
    /// The world Y that the object frame slides down to when the shells open.
    /// </summary>
    public float ObjectsFrameYToDescend = 3.91f;

    /// <summary>
    /// Child indices of the word's letters, used so decoys never show them. The same index is
    /// applied to other shells, so every shell's letter sequence must list its children in the same
    /// order.
    /// </summary>
    private List<int> usedLetters = new List<int>();
    /// <summary>
    /// Shell indices holding the word's letters, in word order: usedPositions[k] is the shell for
    /// letter k.
    /// </summary>
    private List<int> usedPositions = new List<int> ();
    private List<int> collectedShells = new List<int> ();
  
    private Randomizer objectRandom;
    private Randomizer shellGoodPositionRandom;
    private Randomizer badPositionLetters;

    private int objectIndex;
    private int goodShellIndex;
    private int goodIndexOfChildLetter;
    private int MaxActivatedFrames;
    private string word;
    private int shellsGoodIndex;

    public bool canCollide;

    private Vector3[] shellsInitialPositions;
    private Vector3[] framesInitialPositions;

    /// <summary>
    /// Starts at -1 so the first correct shell's increment selects frame 0.
    /// </summary>
    private int frameIndex = -1;

    public int Asked;
    /// <summary>
    /// Asked is only checked after a round is complete; with ToAsk = 2, rounds end with Asked going
    /// 0 to 1, then 1 to 2, and the third round ends the game, so ToAsk + 1 rounds are played.
    /// </summary>
    public int ToAsk = 2;

    private int bombIndex;

    List<int> UsedObjects = new List<int>();
    private float ObjectsFramseTransformInitalYPosition;

    private SelbeRio.Sound.SoundManager sManager;
    private SelbeRio.Sound.SoundClip goodFXClip;
    private SelbeRio.Sound.SoundClip badFXClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(this.goodFX, "SFX");
        badFXClip = sManager.addSound(this.badFX, "SFX");

				// Recorded so StartNextLevel can slide the frame back up.
				ObjectsFramseTransformInitalYPosition = ObjectsFramseTransform.position.y;

				objectRandom = new Randomizer(0, this.Objects.transform.childCount - 1, true);
				shellGoodPositionRandom = new Randomizer(0, this.shells.Length - 1, true);
        badPositionLetters = new Randomizer(0, 22, true);

				foreach (GameObject shell in shells) {
						shell.GetOrAddComponent<ColliderEventSystem> ().TriggerEntered += OnDolphinEnter;
				}

        // Correct shells fly into frames, so each round restores these recorded positions.
        shellsInitialPositions = new Vector3[shells.Length];
        for (int i = 0; i < shells.Length; i++)
        {
            shellsInitialPositions[i] = shells[i].transform.position;
        }

        framesInitialPositions = new Vector3[frames.Length];
        for (int i = 0; i < frames.Length; i++)
        {
            framesInitialPositions[i] = frames[i].transform.position;
        }

        DoStart ();
    }

    private void DoStart()
    {
        objectRandom.randomRule.Reset ();
        // Redraws until it gets an object not shown earlier in this game. The loop cannot exit
        // once all objects are used, so the object count must exceed ToAsk.
        do 
        {
            objectIndex = objectRandom.getRandom (false);
        } while (UsedObjects.Contains (objectIndex));

        UsedObjects.Add (objectIndex);
				Objects.setCurrentChildIndex (objectIndex);

        int i = 0;
        
        // get the number of letters based on current object
        word = this.Objects.CurrentChild.name;

        // get the current good letter
        shellGoodPositionRandom.randomRule.Reset();
        // Shells needs at least as many entries as the word has letters.
        for (i = 0; i < word.Length; i++)
        {
            goodShellIndex = shellGoodPositionRandom.getRandom(false);
            usedPositions.Add(goodShellIndex);
            ObjectSequence seq = shells[goodShellIndex].GetComponentInChildren<ObjectSequence>();

            // determine the correct sequence to play
            for (int j = 0; j < seq.transform.childCount; j++)
            {
                // If no child name equals the letter, that shell's sequence and usedLetters are
                // left untouched. A repeated letter adds the same index twice, which Contains does
                // not mind.
                if (seq.transform.GetChild(j).name == word[i].ToString())
                {
                    goodIndexOfChildLetter = j;
                    usedLetters.Add(goodIndexOfChildLetter);
                    seq.setCurrentChildIndex(goodIndexOfChildLetter);
                }
            }
        }

        // activate frames
        MaxActivatedFrames = word.Length;
        // Frames are shown in word order and those past the word hidden, so frames needs at least
        // as many entries as the longest name.
        for( int j = 0; j < frames.Length; j++)
        {
            frames[j].SetActive(j < MaxActivatedFrames);
        }

        // Set Bomb Sprite
        int badLetterIndex = 0;
        // The bomb is drawn from shells not holding a letter, so shells needs more entries than
        // the word has letters or this loop never exits.
        do
        {
            // The int overload of Random.Range excludes its maximum, so any shell can be the bomb.
            bombIndex = Random.Range(0, shells.Length);
        } while (usedPositions.Contains(bombIndex));

        shells[bombIndex].GetComponent<SpriteRenderer>().sprite = this.bomb;
        shells[bombIndex].transform.GetChild(0).gameObject.SetActive(false);

        // select wrong shells
        for (int j = 0; j < shells.Length; j++)
        {
            // Zero-duration tweens snap scale and alpha back to 1, undoing a shrunken bomb or
            // decoy and a faded collected shell from the last round.
            shells[j].transform.DOScale(1f, 0f);
            shells[j].GetComponent<SpriteRenderer>().DOFade(1f, 0f);
            if (usedPositions.Contains(j))
            {
                continue;
            }
            
            if (j != bombIndex)
            {
                do
                {
                    // Decoys redraw until they avoid every word letter; they may repeat one
                    // another.
                    badLetterIndex = badPositionLetters.getRandom(false);
                } while (usedLetters.Contains(badLetterIndex));

                ObjectSequence seq = shells[j].GetComponentInChildren<ObjectSequence>();
                seq.setCurrentChildIndex(badLetterIndex);
            }
        }

        // Touches stay ignored until the opening animation sets canCollide.
        StartCoroutine( showShellsOpenAnimation () );
    }

    private void OnDolphinEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (!other.name.Contains("Delfin")) {
            return;
        }

				if (!canCollide) {
						return;
				}

				// Maps the shell that raised the event back to its slot in shells.
				int targetIndex = System.Array.IndexOf (shells, eventTarget.gameObject);

        // Only the next letter in word order counts. For letters on shells [4, 1, 6], after shell
        // 4 is collected shellsGoodIndex is 1, so shell 1 is expected.
        if (targetIndex == usedPositions[shellsGoodIndex])
        {
            Instantiate(goodStarEffect, shells[targetIndex].transform.position, Quaternion.identity);
            // Touches are blocked during the flight so one shell cannot be counted twice.
            canCollide = false;
            frameIndex++;

            // Each correct shell lowers the next frame by 2 units with a bounce.
            Vector3 framePos = new Vector3(frames[frameIndex].transform.position.x, frames[frameIndex].transform.position.y - 2 );

            frames[frameIndex].transform.DOMove(framePos, 0.5f, false).
            SetEase(Ease.OutBounce).OnComplete(delegate ()
            {
                Debug.Log( "good shell");
                sManager.Play(goodFXClip);
                collectedShells.Add(targetIndex);
                shells[targetIndex].GetComponent<CircleCollider2D>().enabled = false;

                shells[targetIndex].GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).
                SetEase(Ease.Linear);

                // shellsGoodIndex is still one behind at this point, so it equals frameIndex and
                // the shell lands on the frame just lowered.
                shells[targetIndex].transform.DOMove(frames[shellsGoodIndex].transform.position, 0.5f, false).
                SetEase(Ease.Linear).OnComplete(delegate ()
                {
                    canCollide = true;
                    // The round is complete once as many shells are collected as the word has
                    // letters.
                    if (collectedShells.Count >= usedPositions.Count)
                    {
                        if (Asked >= ToAsk)
                        {
                            canCollide = false;
                            Debug.Log("END GAME GOOD");
                            // Fades the letters off every word shell before ending the game.
                            foreach (int shell_used in usedPositions)
                            {
                                ObjectSequence objSeq = shells[shell_used].GetComponentInChildren<ObjectSequence>();
                                objSeq.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).
                                SetEase(Ease.Linear);
                            }

                            die(1);
                        }
                        else
                        {
                            Asked++;
                            canCollide = false;
                            Debug.Log("END LEVEL GOOD");
                            StartCoroutine(StartNextLevel());

                            foreach (int shell_used in usedPositions)
                            {
                                ObjectSequence objSeq = shells[shell_used].GetComponentInChildren<ObjectSequence>();
                                objSeq.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).
                                SetEase(Ease.Linear);
                            }
                        }

                    }
                    else
                    {
                        // The expected shell moves on only after this shell has landed, which is
                        // also when touches are allowed again.
                        shellsGoodIndex++;
                    }
                });
            });
        } else if( usedPositions.Contains(targetIndex) ) {
            Debug.Log( "WRONG!!! ...This letter is used in another position");
        } else {
            Instantiate(bombEffect, shells[targetIndex].transform.position, Quaternion.identity);
            Debug.Log("Bad shell selected");
            sManager.Play(badFXClip);
            // The returned value is compared with 0, and 0 or less ends the game. CancelInvoke
            // also drops a pending DoStart from StartNextLevel.
            if (lifeHUD.decreaseLifes () <= 0) {
                CancelInvoke ();
								StopAllCoroutines ();
                Debug.Log("END GAME BAD");
                die(0);
                return;
            }
            // A wrong shell is disabled and shrunk so it cannot cost another life this round.
            // DoStart and StartNextLevel restore its scale and collider.
            shells[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
            shells[targetIndex].transform.DOScale(0f, 0.2f);
        }
    }

    IEnumerator showShellsOpenAnimation()
    {
        ObjectsFramseTransform.DOMoveY(this.ObjectsFrameYToDescend, 0.5f, false).SetEase(Ease.Linear);

        // Loops over scoici but also indexes shells[i], so the two arrays must be parallel and the
        // same length.
        for (int i = 0; i < scoici.Length; i++)
        {
            shells[i].transform.position = shellsInitialPositions[i];
            scoici[i].transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(1f, 0.2f).
                SetEase(Ease.Linear).SetDelay(0.2f);

            if (i != bombIndex)
            {
                ObjectSequence objSeq = shells[i].GetComponentInChildren<ObjectSequence>();
                objSeq.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f).
                SetEase(Ease.Linear).SetDelay(0.2f);
            }

            // Plays a three-step animation, 0.02 seconds per step: child 1 shows, then 2 replaces
            // 1, then 3 replaces 2 and stays on.
            for (int j = 1; j <= 3; j++)
            {
                scoici[i].transform.GetChild(j).gameObject.SetActive(true);
                if (j >= 2)
                {
                    scoici[i].transform.GetChild(j - 1).gameObject.SetActive(false);
                }

                yield return new WaitForSeconds(0.02f);

            }
        }

        // Touches are allowed only after every shell has finished opening.
        canCollide = true;
    }

    IEnumerator StartNextLevel()
    {
        yield return new WaitForSeconds(0.5f);

        // Clears per-round state only; Asked and UsedObjects carry over so the game keeps counting
        // rounds and does not repeat objects.
        frameIndex = -1;
        shellsGoodIndex = 0;
        usedPositions.Clear ();
        collectedShells.Clear ();
        usedLetters.Clear();

        ObjectsFramseTransform.DOMoveY(this.ObjectsFramseTransformInitalYPosition, 0.2f, false).SetEase(Ease.Linear);

        for (int i = 0; i < frames.Length; i++)
        {
            // Frames slide back one at a time, 0.1 seconds apart.
            frames[i].transform.DOMove(framesInitialPositions[i], 0.2f, false).
            SetEase(Ease.Linear);

            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < scoici.Length; i++)
        {
            scoici[i].transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0f, 0.2f).
                SetEase(Ease.Linear);

            if (i != bombIndex)
            {
                ObjectSequence objSeq = shells[i].GetComponentInChildren<ObjectSequence>();
                objSeq.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.2f).
                SetEase(Ease.Linear);
            }

            // Runs the opening animation in reverse: 3 shows, then 2 replaces 3, then 1 replaces
            // 2, leaving child 1 shown.
            for (int j = 3; j >= 1; j--)
            {
                scoici[i].transform.GetChild(j).gameObject.SetActive(true);
                if (j <= 2)
                {
                    scoici[i].transform.GetChild(j + 1).gameObject.SetActive(false);
                }

                yield return new WaitForSeconds(0.02f);

            }
        }

        // The bomb shell goes back to a plain shell so the next DoStart can pick any shell again.
        shells[bombIndex].transform.GetChild(0).gameObject.SetActive(true);
        shells[bombIndex].GetComponent<SpriteRenderer>().sprite = this.shellCircleSprite;

        for (int i = 0; i < shells.Length; i++)
        {
            shells[i].transform.position = shellsInitialPositions[i];
            shells[i].GetComponent<CircleCollider2D>().enabled = true;
        }

        // DoStart is invoked by name after 1.5 seconds, so the string must match the method name
        // exactly.
        Invoke("DoStart", 1.5f);
    }

}
