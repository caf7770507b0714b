/*
 * Runs a round-based grid game with a dolphin that the player steers by clicking cells, and waves
 * of bad fish that cross the grid. putQ picks a cell not used before, plays that cell's spoken
 * prompt and starts SpawnBadFish. SpawnBadFish sends fish along every row except the chosen row,
 * then down every column except the chosen column, so the chosen cell is the only one no fish
 * crosses. When the waves have passed, it either resets a dolphin that was hit or plays the
 * success sound, then calls putQ again. A hit costs a life. No lives left ends the game with
 * die(0), and finishing toAsk rounds ends it with die(1).
 */
using UnityEngine;
using SelbeRio.Events;
using DG.Tweening;
using System.Collections;
using SelbeRio.Visual;
using SelbeRio.GameUtil;
using System.Collections.Generic;
using SelbeRio.Sound;

public class DolphinControlls : SelbeRio.Interface.MainGameScript {

		public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip[] speechFX;



    /// <summary>
    /// A row and column pair. As a struct it compares by field values, so usedPositions.Contains
    /// finds a repeated cell.
    /// </summary>
    private struct PositionPoints
    {
        public int i;
        public int j;
    };

    public ParticleSystemCleaner badEffectPrefab;

		public float dolphinSwimSpeed = 0.5f;
    public float badFishSpawnTime = 5f;
    public float badFishSwimSpeed = 1f;

    public GameObject relistenBtn;

    /// <summary>
    /// Cells are indexed [row][column]. Column counts are read from cells[0] everywhere, so every
    /// row needs the same length.
    /// </summary>
    public MultiDimensionalGameObjectArray[] cells;

		public GameObject[] badFishPrefabs;

    public ObjectSequence dolphin;

    public Rigidbody2D dolphinRigidbody2D;

    public bool canClick;

    /// <summary>
    /// Compared against the int asked in putQ. With 5, rounds 1 to 5 are played and the sixth call
    /// ends the game.
    /// </summary>
    public float toAsk = 5;
    private int currentGoodI;
    private int currentGoodJ;
    private Randomizer rndBadFish;
    private int asked;
    private List<PositionPoints> usedPositions;

    private SelbeRio.Sound.SoundManager sManager;
    private SelbeRio.Sound.SoundClip goodFXClip;
    private SelbeRio.Sound.SoundClip badFXClip;
    private SelbeRio.Sound.SoundClip[] speechFXClip;
    private SelbeRio.Sound.AudibleSound reListenSound;

    // Use this for initialization
    void Start ()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(this.goodFX, "SFX");
        badFXClip = sManager.addSound(this.badFX, "SFX");

        // The prompt for cell (i, j) is read at i * 3 + j, so clips are ordered row by row with
        // three per row; for example, cell (1, 2) plays clip 5.
        speechFXClip = new SoundClip[speechFX.Length];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(this.speechFX[i], "VOICE");
        }

        for (int i = 0; i < cells.Length; i++) {
						for (int j = 0; j < cells [i].elements.Length; j++) {
								// Every cell routes its mouse events to CellClicked, which ignores
								// all but DOWN.
								cells [i] [j].GetOrAddComponent<MouseEventSystem> ().MouseEvent += CellClicked;
						}
				}

        this.relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        dolphin.gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += DolphinColliderEntered;

        rndBadFish = new Randomizer(badFishPrefabs, false);
        canClick = true;

        usedPositions = new List<PositionPoints>();
        putQ ();
    }

    void DolphinColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {

        // canClick is cleared on a hit and only set again by ResetDolphin, so one wave costs at
        // most one life.
        if (!canClick)
        {
            return;
        }

        // check if the enemy is a bad fish
        if (other.tag != "bb")
        {
            return;
        }

        // disable clicking
        canClick = false;

        // disable physics
        dolphinRigidbody2D.isKinematic = true;

        // stop the dolphin's movement
        dolphin.transform.DOKill();

        // set the sprite index to dead sprite
        dolphin.setCurrentChildIndex(2);

        // reset the dolphin rotation
        dolphin.transform.rotation = Quaternion.identity;
        dolphin.transform.localScale = Vector3.one;

        // spawn the hit effect
        Instantiate(badEffectPrefab, dolphin.transform.position, Quaternion.identity);

        Debug.Log("Dolphin died");
        sManager.Play(badFXClip);

        // The returned value is compared with 0; a result of 0 or less ends the game at once and
        // skips the float-up tween.
        if (lifeHUD.decreaseLifes () <= 0) {
            canClick = false;
						StopAllCoroutines ();
            Debug.Log("END GAME BAD");
            die (0);
            return;
				}

        // animate
        dolphin.transform.DOMoveY(7, this.dolphinSwimSpeed, false).SetEase(Ease.InQuad);
    }

    void ResetDolphin()
    {
        // The float-up tween is killed first; otherwise it would keep moving the dolphin after it
        // is placed at the origin.
        dolphin.transform.DOKill();

        dolphin.setCurrentChildIndex(0);

        // reset the dolphin rotation
        dolphin.transform.rotation = Quaternion.identity;

        // reset the dolphin position
        dolphin.transform.position = Vector3.zero;
        dolphin.transform.localScale = Vector3.one;

        // Reset the physics
        dolphinRigidbody2D.isKinematic = false;

        // Reenable click
        canClick = true;
    }

    // button listening events
    void RelistenButtonClicked( GameObject target, MouseEventType type ) 
    {
        if( type == MouseEventType.DOWN && canClick)
        {
            // The first press plays the prompt. Later presses replay the same sound, but only when
            // it is not already playing. putQ replaces reListenSound each round, so this always
            // repeats the current round's prompt.
            if( reListenSound != null ) 
            {
                if( !reListenSound.isPlaying ) {
                    reListenSound.Play();
                }
            } 
            else
            {
                reListenSound = sManager.Play(speechFXClip[currentGoodI * 3 + currentGoodJ]);
            }
        }
    }

		// cell Click
		void CellClicked(GameObject target, MouseEventType type) {
            if (type == MouseEventType.DOWN && canClick)
            {
                // Killing the running swim lets a new click redirect the dolphin at once.
                dolphin.transform.DOKill();
                // The killed swim's OnComplete no longer runs, so its left-facing flip is cleared here.
                dolphin.transform.localScale = Vector3.one;

                this.dolphin.setCurrentChildIndex(1);
                dolphin.transform.LookAt2D(target.transform);
                // A z angle strictly between 90 and 270 means the dolphin is facing left, so y is
                // mirrored to keep the sprite upright; 180 flips and 45 does not.
                if (dolphin.transform.eulerAngles.z > 90 &&
                    dolphin.transform.eulerAngles.z < 270)
                {
                    dolphin.transform.localScale = new Vector3(dolphin.transform.localScale.x, -1, 1);
                }

                // dolphinSwimSpeed is the tween's duration in seconds, so every swim takes the
                // same time whatever the distance.
                dolphin.transform.DOMove(target.transform.position, dolphinSwimSpeed, false).SetEase(Ease.InOutQuad).OnComplete(
                delegate ()
                {
                    this.dolphin.setCurrentChildIndex(0);
                    dolphin.transform.rotation = Quaternion.identity;
                    dolphin.transform.localScale = Vector3.one;
                });
            }
		}

    void putQ()
    {

        // asked counts putQ calls and is incremented before the check, so the first round has
        // asked = 1.
        asked++;

        if( asked > toAsk )
        {
            // disable clicking
            canClick = false;
            StopAllCoroutines();
            Debug.Log("END GAME GOOD");
            die(1);
            
        } else {

						// select random cell
						currentGoodI = Random.Range (0, cells.Length);
						// The column range comes from row 0, which relies on all rows being the
						// same length.
						currentGoodJ = Random.Range (0, cells [0].elements.Length);
            PositionPoints p = new PositionPoints();
            p.i = currentGoodI;
            p.j = currentGoodJ;

            // Redraws until it finds a cell not used in an earlier round. Once every cell is used
            // this loop cannot exit, so toAsk must not exceed the number of cells.
            while (usedPositions.Contains(p))
            {
                currentGoodI = Random.Range(0, cells.Length);
                currentGoodJ = Random.Range(0, cells[0].elements.Length);
                p.i = currentGoodI;
                p.j = currentGoodJ;
            }

            usedPositions.Add(p);
						// show it in console
						Debug.Log( "Good cell coords: " + currentGoodI + ", " + currentGoodJ );

						// relisten
            if (reListenSound != null)
            {
                if (reListenSound.isPlaying)
                {
                    // A prompt still playing from the last round is stopped so the two do not
                    // overlap.
                    reListenSound.Stop();
                }
            }
            reListenSound = sManager.Play(speechFXClip[currentGoodI * 3 + currentGoodJ]);
            StartCoroutine(SpawnBadFish());
        }
    }

    IEnumerator SpawnBadFish()
    {
        yield return new WaitForSeconds(this.badFishSpawnTime);

        // right or left
        for (int i = 0; i < cells.Length; i++)
        {
            if( i == currentGoodI ) {
                continue;
            }

            // The fish randomizer's pool is refilled before a draw once it reports no numbers
            // left.
            if (!rndBadFish.randomRule.hasNumbersLeft() )
            {
                rndBadFish.randomRule.Reset();
            }

            // This branch starts the fish 8 units left of the row's first cell and swims it to 8
            // units past the last cell. The other branch mirrors it with x scale -1 and swims
            // right to left.
            if (Random.value > 0.5)
            {
                Vector3 spawnPos = new Vector3(cells[i][0].transform.position.x - 8, cells[i][0].transform.position.y, 0);
                GameObject badFish = Instantiate(badFishPrefabs[rndBadFish.getRandom(false)], spawnPos, Quaternion.identity);
                // badFishSwimSpeed is also a duration, so each fish crosses in that many seconds.
                badFish.transform.DOMoveX(cells[i][cells[i].elements.Length - 1].transform.position.x + 8, badFishSwimSpeed, false).SetEase(Ease.Linear).OnComplete(
                delegate ()
                {
                    DestroyBadFish(badFish);
                });
            }
            else
            {
                Vector3 spawnPos = new Vector3(cells[i][cells[i].elements.Length - 1].transform.position.x + 8, cells[i][cells[i].elements.Length - 1].transform.position.y, 0);
                GameObject badFish = Instantiate(badFishPrefabs[rndBadFish.getRandom(false)], spawnPos, Quaternion.identity);
                badFish.transform.localScale = new Vector3(-1, 1, 1);
                badFish.transform.DOMoveX(cells[i][0].transform.position.x - 8, badFishSwimSpeed, false).SetEase(Ease.Linear).OnComplete(
                delegate ()
                {
                    DestroyBadFish(badFish);
                });
            }
        }

        // The column wave starts only once the row fish have finished crossing.
        yield return new WaitForSeconds(this.badFishSwimSpeed);

        for (int i = 0; i < cells[0].elements.Length; i++)
        {
            if (i == currentGoodJ)
            {
                continue;
            }

            if (!rndBadFish.randomRule.hasNumbersLeft())
            {
                rndBadFish.randomRule.Reset();
            }

            if (Random.value > 0.5)
            {
                // This branch starts the fish 8 units above row 0, rotated -90 degrees, and swims
                // it to 8 units below the last row. The other branch starts below, rotated +90
                // degrees, and swims up.
                Vector3 spawnPos = new Vector3(cells[0][i].transform.position.x, cells[0][i].transform.position.y + 8, 0);
                GameObject badFish = Instantiate(badFishPrefabs[rndBadFish.getRandom(false)], spawnPos, Quaternion.identity);
                badFish.transform.Rotate(new Vector3(0, 0, -90));
                badFish.transform.DOMoveY(cells[cells.Length - 1][i].transform.position.y - 8, badFishSwimSpeed, false).SetEase(Ease.Linear).OnComplete(
                delegate ()
                {
                    DestroyBadFish(badFish);
                });
            }
            else
            {
                Vector3 spawnPos = new Vector3(cells[cells.Length - 1][i].transform.position.x, cells[cells.Length - 1][i].transform.position.y - 8, 0);
                GameObject badFish = Instantiate(badFishPrefabs[rndBadFish.getRandom(false)], spawnPos, Quaternion.identity);
                badFish.transform.Rotate(new Vector3(0, 0, 90));
                badFish.transform.DOMoveY(cells[0][i].transform.position.y + 8, badFishSwimSpeed, false).SetEase(Ease.Linear).OnComplete(
                delegate ()
                {
                    DestroyBadFish(badFish);
                });
            }
        }

        // wait for bad fish to disappear
        yield return new WaitForSeconds(this.badFishSwimSpeed + 0.1f);

        // Child index 2 is set only by a hit, so a dolphin hit in either wave is reset with no
        // success sound; its life was already taken in DolphinColliderEntered.
        if (dolphin.CurrentChildIndex == 2)
        {
            ResetDolphin();
        }
        else
        {
					Debug.Log( "Bad fish evaded");
					sManager.Play(goodFXClip);
        }

        // Chains the next round. The loop ends only through putQ's end check or a life loss that
        // stops coroutines.
        putQ();
    }

    void DestroyBadFish(GameObject badFish)
    {
        // Unity's overloaded == also reports an already destroyed object as null.
        if (badFish == null)
        {
            return;
        }
        Destroy(badFish);
    }
}
