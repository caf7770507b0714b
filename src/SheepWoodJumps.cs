/*
 * Handles the player's answers for the sheep rounds run by CloudSheepJump. A round opens when the
 * spawn coroutine sets WoodClick. Clicking one of sheepWoods chooses a colour: in the
 * single-colour stages this must be wood 0 for stage 0 or wood 1 for stage 1. CanClick then lets a
 * click on NumberWoods give a count, with board i standing for i + 1. Right answers play goodFX
 * and move on through Next or, in the mixed stage after both colours, through RepeatMixedStage or
 * a win. Wrong answers cost a life, disable the clicked item and drop an AppleClone from apple's
 * position, and the game ends through die(0) when lives run out.
 */
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SheepWoodJumps : MainGameScript
{
    public CloudSheepJump sheep;
    /// <summary>
    /// CanClick gates the number boards and WoodClick gates the colour woods. RessetGame clears
    /// both; the spawn coroutines set WoodClick again, and a chosen colour sets CanClick.
    /// </summary>
    public bool CanClick;
    public bool WoodClick;
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    /// <summary>
    /// Number boards, where the board at index i stands for the count i + 1. Child 0 of each is the
    /// highlight shown on the last clicked board.
    /// </summary>
    public GameObject[] NumberWoods;
    public GameObject[] sheepWoods;
    public GameObject SleepingSheep;
    public GameObject apple;
    public GameObject AppleClone;
    public ReloadBtn rell;
    private Vector3 AppleInitEulerAngles;
    /// <summary>
    /// Index in sheepWoods of the chosen colour. In the mixed stage, 0 means the white count is
    /// being answered and any other index the black count.
    /// </summary>
    private int woodTarget;
    /// <summary>
    /// Previously chosen wood in the mixed stage, shrunk back when another wood is chosen.
    /// </summary>
    private int lastWoodTarget;
    public ParticleSystemCleaner goodEffect;
    public ParticleSystemCleaner badSheepEffect;

    private int targetIndex;
    private int lastTarget;

    /// <summary>
    /// Number of colours answered correctly in the current mixed round; two finish the round.
    /// </summary>
    [HideInInspector]
    public int fIndex; 

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    // Start is called before the first frame update
    void Start()
    {
        // Resets the sound manager before registering both effects on the SFX channel. It then
        // hooks clicks on every board and wood, and collisions on SleepingSheep.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        foreach (GameObject g in NumberWoods)
        {
            g.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnMouseClickWood;
        }
        foreach (GameObject t in sheepWoods)
        {
            t.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnSheepSelected;
        }
        SleepingSheep.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += AppleHit;
    }

    /// <summary>
    /// On a collision tagged enemy, shows badSheepEffect one unit left of and two units above
    /// SleepingSheep and swaps its child 0 for child 1. BackToSleep swaps them back.
    /// </summary>
    private void AppleHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        if(other.tag == "enemy")
        {
            Vector3 SPos = new Vector3(SleepingSheep.transform.position.x - 1f, SleepingSheep.transform.position.y + 2);
            Instantiate(badSheepEffect, SPos, Quaternion.identity);
            float seconds = 0.5f;
            SleepingSheep.transform.GetChild(1).gameObject.SetActive(true);
            SleepingSheep.transform.GetChild(0).gameObject.SetActive(false);
            StartCoroutine(BackToSleep(seconds));
        }
    }

    private void OnSheepSelected(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(WoodClick)
            {
                // IndexOf gives the wood's slot. The stage checks below treat slot 0 as white and
                // slot 1 as black.
                woodTarget = System.Array.IndexOf(sheepWoods, target);
                if(sheep.StageIndex == 0)
                {
                    // Any wood but 0 is wrong in the white stage. The life is taken first; when
                    // decreaseLifes returns zero or less, every click flag is cleared and die(0)
                    // ends the game before the wrong-wood feedback runs.
                    if(woodTarget != 0)
                    {
                        Debug.Log("Bad Sheep Selected!!!");
                        sManager.Play(badFXClip);
                        if (lifeHUD.decreaseLifes() <= 0)
                        {
                            rell.canClick = false;
                            CanClick = false;
                            WoodClick = false;
                            StopAllCoroutines();
                            Debug.Log("END GAME BAD");
                            die(0);
                            return;
                        }
                        Transform wrongWood = sheepWoods[woodTarget].transform;
                        wrongWood.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
                        {
                            wrongWood.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
                        });
                        // Only this wood is disabled, so the player can still pick the right one.
                        // DoStart or RessetGame enable it again.
                        sheepWoods[woodTarget].GetComponent<BoxCollider2D>().enabled = false;

                        Instantiate(AppleClone, apple.transform.position, Quaternion.identity);
                    }
                    else
                    {                        
                        // A correct colour locks the woods and fades every sprite under each
                        // number board to full opacity while enabling its collider, so counting
                        // can begin.
                        CanClick = true;
                        WoodClick = false;
                        sManager.Play(goodFXClip);
                        sheepWoods[woodTarget].transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce);                        
                        for (int i = 0; i < NumberWoods.Length; i++)
                        {
                            SpriteRenderer[] boards = NumberWoods[i].GetComponentsInChildren<SpriteRenderer>();
                            for (int j = 0; j < boards.Length; j++)
                            {
                                boards[j].GetComponent<SpriteRenderer>().DOFade(1, 1).SetEase(Ease.Linear);
                            }
                            NumberWoods[i].GetComponent<BoxCollider2D>().enabled = true;
                        }                        
                    }
                }
                else if(sheep.StageIndex == 1)
                {
                    // Mirror of the white stage, with wood 1 as the only right answer.
                    if(woodTarget != 1)
                    {
                        Debug.Log("Bad Sheep Selected!!!");
                        sManager.Play(badFXClip);
                        if (lifeHUD.decreaseLifes() <= 0)
                        {
                            rell.canClick = false;
                            CanClick = false;
                            WoodClick = false;
                            StopAllCoroutines();
                            Debug.Log("END GAME BAD");
                            die(0);
                            return;
                        }
                        Transform wrongWood = sheepWoods[woodTarget].transform;
                        wrongWood.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
                        {
                            wrongWood.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
                        });
                        sheepWoods[woodTarget].GetComponent<BoxCollider2D>().enabled = false;

                        Instantiate(AppleClone, apple.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        CanClick = true;
                        WoodClick = false;
                        sManager.Play(goodFXClip);
                        sheepWoods[woodTarget].transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce);
                        for (int i = 0; i < NumberWoods.Length; i++)
                        {
                            SpriteRenderer[] boards = NumberWoods[i].GetComponentsInChildren<SpriteRenderer>();
                            for (int j = 0; j < boards.Length; j++)
                            {
                                boards[j].GetComponent<SpriteRenderer>().DOFade(1, 1).SetEase(Ease.Linear);
                            }
                            NumberWoods[i].GetComponent<BoxCollider2D>().enabled = true;
                        }
                    }
                }
                else
                {
                    // The mixed stage never rejects a colour. The chosen wood grows to 1.1, the
                    // previous one shrinks back, and the number boards open. Choosing white
                    // shrinks the previous wood only when lastWoodTarget isn't 0, which is also
                    // its starting value.
                    if(woodTarget == 0)
                    {
                        CanClick = true;
                        if (lastWoodTarget != 0)
                        {
                            sheepWoods[lastWoodTarget].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
                        }
                        sheepWoods[woodTarget].transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce);
                        lastWoodTarget = woodTarget;
                        for (int i = 0; i < NumberWoods.Length; i++)
                        {
                            NumberWoods[i].GetComponent<BoxCollider2D>().enabled = true;
                        }                        
                    }
                    else
                    {                        
                        CanClick = true;
                        sheepWoods[lastWoodTarget].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
                        sheepWoods[woodTarget].transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBounce);
                        lastWoodTarget = woodTarget;
                        for (int i = 0; i < NumberWoods.Length; i++)
                        {
                            NumberWoods[i].GetComponent<BoxCollider2D>().enabled = true;
                        }
                    }
                }
            }  
        }
    }

    private void OnMouseClickWood(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (CanClick)
            {
                // Shows the clicked board's highlight and hides the previous one, even on a wrong
                // answer.
                targetIndex = System.Array.IndexOf(NumberWoods, target);
                NumberWoods[targetIndex].transform.GetChild(0).gameObject.SetActive(true);

                if (targetIndex != lastTarget)
                {
                    NumberWoods[lastTarget].transform.GetChild(0).gameObject.SetActive(false);
                }
                lastTarget = targetIndex;
                // Single-colour check: with MaxSheepIndex 7, only board 6 is right. A right answer
                // closes all boards, sets isUsed so the next DoStart draws a new count, and hands
                // over to Next.
                if ((sheep.StageIndex == 0 || sheep.StageIndex == 1))
                {
                    if (targetIndex == sheep.MaxSheepIndex - 1)
                    {
                        WoodClick = false;
                        CanClick = false;
                        for (int i = 0; i < NumberWoods.Length; i++)
                        {
                            NumberWoods[i].GetComponent<BoxCollider2D>().enabled = false;
                        }
                        Debug.Log("Good Click");
                        sManager.Play(goodFXClip);
                        sheep.isUsed = true;
                        Instantiate(goodEffect, NumberWoods[targetIndex].transform.position, Quaternion.identity);                             
                        StartCoroutine(Next());
                    }
                    else
                    {
                        // A wrong count costs a life, and the game ends here when lives run out.
                        // Otherwise only that board is disabled and an AppleClone is dropped.
                        Debug.Log("Bad Click");
                        sManager.Play(badFXClip);
                        if (lifeHUD.decreaseLifes() <= 0)
                        {
                            rell.canClick = false;
                            CanClick = false;
                            WoodClick = false;
                            StopAllCoroutines();
                            Debug.Log("END GAME BAD");
                            die(0);
                            return;
                        }
                        NumberWoods[targetIndex].GetComponent<BoxCollider2D>().enabled = false;                        

                        Instantiate(AppleClone, apple.transform.position, Quaternion.identity);
                    }
                }
                else
                {                 
                    // In the mixed stage the expected count comes from the list for the chosen
                    // colour: with three white positions, board 2 is right.
                    if (woodTarget == 0)
                    {
                        if (targetIndex == sheep.whiteJumpedSheeps.Count - 1)
                        {                       
                            Debug.Log("Good Click");
                            CanClick = false;
                            sManager.Play(goodFXClip);
                            Instantiate(goodEffect, NumberWoods[targetIndex].transform.position, Quaternion.identity);
                            // The answered wood shrinks to 1 and then all boards close, so a
                            // colour has to be chosen again before the next count. The wood's own
                            // collider stays off until RepeatMixedStage or RessetGame enables it.
                            sheepWoods[woodTarget].transform.DOScale(1f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                NumberWoods[targetIndex].transform.GetChild(0).gameObject.SetActive(false);
                                for(int i = 0; i < NumberWoods.Length; i++)
                                {
                                    NumberWoods[i].GetComponent<BoxCollider2D>().enabled = false;
                                }
                            });
                            sheepWoods[woodTarget].GetComponent<BoxCollider2D>().enabled = false;
                            // fIndex counts colours answered. The check below runs after every
                            // number click in this stage, right or wrong.
                            fIndex += 1;
                        }
                        else
                        {
                            Debug.Log("Bad Click");
                            sManager.Play(badFXClip);
                            if (lifeHUD.decreaseLifes() <= 0)
                            {
                                rell.canClick = false;
                                CanClick = false;
                                WoodClick = false;
                                StopAllCoroutines();
                                Debug.Log("END GAME BAD");
                                die(0);
                                return;
                            }
                            NumberWoods[targetIndex].GetComponent<BoxCollider2D>().enabled = false;

                            Instantiate(AppleClone, apple.transform.position, Quaternion.identity);
                        }
                    }
                    else
                    {                 
                        // Same check for black, against blackJumpedSheeps.
                        if (targetIndex == sheep.blackJumpedSheeps.Count - 1)
                        {                        
                            Debug.Log("Good Click");
                            CanClick = false;
                            sManager.Play(goodFXClip);
                            Instantiate(goodEffect, NumberWoods[targetIndex].transform.position, Quaternion.identity);
                            sheepWoods[woodTarget].transform.DOScale(1f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                NumberWoods[targetIndex].transform.GetChild(0).gameObject.SetActive(false);
                                for(int i = 0; i < NumberWoods.Length; i++)
                                {
                                    NumberWoods[i].GetComponent<BoxCollider2D>().enabled = false;
                                }
                            });
                            sheepWoods[woodTarget].GetComponent<BoxCollider2D>().enabled = false;
                            fIndex += 1;
                        }
                        else
                        {
                            Debug.Log("Bad Click");
                            sManager.Play(badFXClip);
                            if (lifeHUD.decreaseLifes() <= 0)
                            {
                                rell.canClick = false;
                                CanClick = false;
                                WoodClick = false;
                                StopAllCoroutines();
                                Debug.Log("END GAME BAD");
                                die(0);
                                return;
                            }
                            NumberWoods[targetIndex].GetComponent<BoxCollider2D>().enabled = false;

                            Instantiate(AppleClone, apple.transform.position, Quaternion.identity);
                        }
                    }
                    // Two correct colours end the mixed round, and the lists are cleared because
                    // SpawnAlterSheep only appends. Counting from 0, RepeatMixedStage raises
                    // MaxNumberToRepeatStage to 1 and then 2, so the third finished mixed round
                    // reaches the die(1) win.
                    if (fIndex >= 2)
                    {
                        WoodClick = false;
                        sheep.blackJumpedSheeps.Clear();
                        sheep.whiteJumpedSheeps.Clear();
                        fIndex = 0;
                        if (sheep.MaxNumberToRepeatStage >= 2)
                        {
                            Debug.Log("END GAME GOOD!!!");
                            rell.canClick = false;
                            CanClick = false;
                            WoodClick = false;
                            die(1);
                            return;
                        }
                        StartCoroutine(RepeatMixedStage());
                        // Reload stays disabled until RepeatMixedStage has started the next round.
                        rell.canClick = false;
                        sheep.isUsed = true;
                        Debug.Log("Loading next part...");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps child 1 of SleepingSheep shown for the delay plus a further 0.5 s, then shows child 0
    /// again.
    /// </summary>
    IEnumerator BackToSleep(float delay)
    {
        yield return new WaitForSeconds(delay);
        Transform Rhead = SleepingSheep.transform.GetChild(1).transform.GetChild(0);
        Rhead.transform.rotation = Quaternion.Euler(0, 0, -15);
        Rhead.transform.rotation = Quaternion.Euler(0, 0, 0);
        yield return new WaitForSeconds(0.5f);
        SleepingSheep.transform.GetChild(1).gameObject.SetActive(false);
        SleepingSheep.transform.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs 2 s after a correct single-colour count. MaxNumberToRepeatStage goes from 0 to 1, meets
    /// the &gt;= 1 test and is reset, so StageIndex advances on each call: stage 0 leads to 1, and
    /// 1 leads to the mixed stage. DoStart then begins the new round with fresh numbers, because
    /// isUsed was set.
    /// </summary>
    IEnumerator Next()
    {
        yield return new WaitForSeconds(2f);
        
        NumberWoods[targetIndex].transform.GetChild(0).gameObject.SetActive(false);
        sheep.MaxNumberToRepeatStage += 1;
        rell.canClick = true;
        if (sheep.MaxNumberToRepeatStage >= 1)
        {
            sheep.MaxNumberToRepeatStage = 0;
            sheep.StageIndex += 1;
        }
        sheep.DoStart();
        yield return new WaitForSeconds(1.5f); 
    }

    /// <summary>
    /// Starts the next mixed round 2 s after both colours are answered and counts it in
    /// MaxNumberToRepeatStage. Reload is enabled again here, and the woods' colliders are switched
    /// on once more 1.5 s later.
    /// </summary>
    IEnumerator RepeatMixedStage()
    {
        yield return new WaitForSeconds(2f);
        sheep.MaxNumberToRepeatStage += 1;
        sheep.DoStart();
        rell.canClick = true;
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < sheepWoods.Length; i++)
        {
            sheepWoods[i].GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    /// <summary>
    /// Puts the board back to its round-start state for ReloadBtn: woods at 0.8 with colliders on,
    /// highlights hidden and fIndex at 0. Both click flags stay off until the spawn coroutine
    /// reopens the woods.
    /// </summary>
    public void RessetGame()
    {
        foreach (GameObject g in sheepWoods)
        {
            g.transform.DOScale(0.8f, 0.2f);
            g.GetComponent<BoxCollider2D>().enabled = true;
        }
        foreach (GameObject g in NumberWoods)
        {
            g.transform.GetChild(0).gameObject.SetActive(false);
            g.GetComponent<BoxCollider2D>().enabled = true;
        }
        fIndex = 0;
        CanClick = false;
        WoodClick = false;
    }
}
