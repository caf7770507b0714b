/*
 * Runs the sheep-counting rounds. It picks how many sheep to send and spawns them one second apart
 * at InstancePosition. When each sheep reaches the jumpBarrier trigger, it plays a jump arc to
 * endJumpPosition and a walk to nextPosition, then destroys the sheep. StageIndex selects the
 * round type: 0 sends only Sheeps[0], 1 sends only Sheeps[1], and any other value runs a mixed
 * round whose per-colour positions are collected in whiteJumpedSheeps and blackJumpedSheeps. After
 * spawning, the answer woods owned by SheepWoodJumps grow back to full size and clicks are enabled
 * there and on ReloadBtn. SheepWoodJumps reads MaxSheepIndex and the two lists to check answers,
 * and calls DoStart again for each new round.
 */
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudSheepJump : MonoBehaviour
{
    /// <summary>
    /// Sheep prefabs indexed by colour. In the mixed round, index 0 is counted as white and any
    /// other index as black.
    /// </summary>
    public GameObject[] Sheeps;
    public ReloadBtn rell;
    public Transform InstancePosition;
    private Randomizer getMaxSheepRandom;
    private Randomizer alterSheepRandom;
    private Randomizer alterIndexRandom;   
    /// <summary>
    /// Prefab index used by SpawnSheep. DoStart sets it from StageIndex in the single-colour
    /// stages, so a value set elsewhere is overwritten there.
    /// </summary>
    public int SheepIndex;
    /// <summary>
    /// Number of sheep sent this round. In the single-colour stages it is also the answer:
    /// SheepWoodJumps accepts number board index MaxSheepIndex - 1, so with 5 sheep board 4 is
    /// correct.
    /// </summary>
    [HideInInspector]
    public int MaxSheepIndex;
    public GameObject jumpBarrier;
    public Transform endJumpPosition;
    public Transform nextPosition;
    /// <summary>
    /// 0 and 1 are the single-colour stages, and every value from 2 up runs the mixed round.
    /// SheepWoodJumps.Next increments it after each correct single-colour answer.
    /// </summary>
    public int StageIndex;
    /// <summary>
    /// Counts completed mixed rounds. SheepWoodJumps ends the game with a win once both colours are
    /// answered while this is 2 or more. Starting from the 0 that Next leaves it at, that is the
    /// third mixed round.
    /// </summary>
    [HideInInspector]
    public int MaxNumberToRepeatStage;
    public SheepWoodJumps sheep;

    /// <summary>
    /// Holds the first colour of a mixed round so GetNumbers can pick the other one. It is cleared
    /// and refilled each time new numbers are drawn.
    /// </summary>
    private List<int> usedSheepindex = new List<int>();
    private int alterSheepindex;
    /// <summary>
    /// Loop positions of the sheep of each colour in the current mixed round; only the counts are
    /// used as answers. ReloadBtn and SheepWoodJumps clear them, because SpawnAlterSheep only adds.
    /// </summary>
    [HideInInspector]
    public List<int> whiteJumpedSheeps = new List<int>();
    [HideInInspector]
    public List<int> blackJumpedSheeps = new List<int>();
    int lastSheepindex, otherSheepindex, alterSheepCount;
    /// <summary>
    /// When true, the next DoStart draws new numbers; when false, it reuses the current ones.
    /// SheepWoodJumps sets it after a correct answer, while a reload leaves it false so the same
    /// round replays with the same counts.
    /// </summary>
    public bool isUsed = true;
    // Start is called before the first frame update
    void Start()
    {
        // Randomizer ranges include both ends, so a single-colour round has 1 to 9 sheep and a
        // mixed round 4 to 9.
        getMaxSheepRandom = new Randomizer(1, 9);
        alterSheepRandom = new Randomizer(0, 1);
        alterIndexRandom = new Randomizer(4, 9);
        // Every sheep entering the barrier trigger starts its jump through
        // CloudSheepJump_TriggerEntered.
        jumpBarrier.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += CloudSheepJump_TriggerEntered;
        // The randomizers must exist before this call, because DoStart draws from them on the
        // first round.
        DoStart();
    }
    private void CloudSheepJump_TriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Instantiate names clones after their prefab plus "(Clone)", so this test matches spawned
        // sheep whose prefab names contain Sheep.
        if (other.name.Contains("Sheep"))
        {
            // The sheep is tilted to 50 degrees and turned to -25 over one second while it jumps.
            // It is set upright once the 1.5 second arc ends, and the follow-on move to
            // nextPosition destroys it when done.
            other.gameObject.transform.rotation = Quaternion.Euler(0, 0, 50);
            Vector3 euler = new Vector3(0, 0, -25);
            other.gameObject.transform.DORotate(euler, 1f).SetEase(Ease.Linear);
            other.gameObject.transform.DOJump(endJumpPosition.position, 3.5f, 0, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                other.gameObject.transform.DOMove(nextPosition.position, 1).SetEase(Ease.Linear).OnComplete(() => 
                {
                    Destroy(other.gameObject);
                });
                other.gameObject.transform.rotation = Quaternion.identity;
            });
        }
    }

    public void DoStart()
    {
        // Shrinks the answer woods to 0.8 and re-enables their colliders. SpawnSheep and
        // SpawnAlterSheep grow them back to 1 after the last sheep.
        for (int i = 0; i < sheep.sheepWoods.Length; i++)
        {
            sheep.sheepWoods[i].transform.DOScale(0.8f, 0.5f).SetEase(Ease.OutBounce);
            sheep.sheepWoods[i].GetComponent<BoxCollider2D>().enabled = true;
        }
        if (StageIndex == 0)
        {
            SheepIndex = 0;
            if (isUsed)
            {
                isUsed = false;
                MaxSheepIndex = getMaxSheepRandom.getRandom();
            }
            Debug.Log("Vor sari " + MaxSheepIndex + " oi albe");
            StartCoroutine(SpawnSheep());
        }        
        else if (StageIndex == 1)
        {
            SheepIndex = 1;
            if (isUsed)
            {
                isUsed = false;
                MaxSheepIndex = getMaxSheepRandom.getRandom();
            }
            Debug.Log("Vor sari " + MaxSheepIndex + " oi negre");
            StartCoroutine(SpawnSheep());
        }         
        else
        {
            // Mixed round: draws the total (4 to 9), the first colour and, through GetNumbers, the
            // first colour's count and the second colour. Nothing is redrawn when isUsed is false,
            // so a reload replays the same split.
            if (isUsed)
            {
                isUsed = false;
                usedSheepindex.Clear();
                MaxSheepIndex = alterIndexRandom.getRandom();
                alterSheepindex = alterSheepRandom.getRandom();
                usedSheepindex.Add(alterSheepindex);
                GetNumbers();
            }
            Debug.Log("Vor sari " + MaxSheepIndex + " oi alterate");
            StartCoroutine(SpawnAlterSheep());
        }
    }

    /// <summary>
    /// Stops the spawn coroutines so a reload doesn't keep sending sheep from the interrupted
    /// round. Sheep already moving are removed by ReloadBtn.
    /// </summary>
    public void Resset()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Sends MaxSheepIndex copies of Sheeps[SheepIndex], one per second, each moving to the barrier
    /// in 0.1 s; with 5 sheep the last leaves 0.5 + 4 = 4.5 s after the start. Then each answer
    /// wood grows to full size 0.2 s apart, and the colour and reload clicks are enabled.
    /// </summary>
    public IEnumerator SpawnSheep()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < MaxSheepIndex; i++)
        {
            GameObject sheep = Instantiate(Sheeps[SheepIndex], InstancePosition.position, Quaternion.identity);
            sheep.transform.DOMove(jumpBarrier.transform.position, 0.1f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(1);
        }
        for (int i = 0; i < sheep.sheepWoods.Length; i++)
        {
            sheep.sheepWoods[i].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(0.2f);
        }
        // WoodClick opens the colour choice on SheepWoodJumps. It only becomes true after all
        // sheep have been sent.
        sheep.WoodClick = true;
        rell.canClick = true;
    }

    /// <summary>
    /// Picks alterSheepCount, the number of sheep of the first colour in a mixed round, and
    /// otherSheepindex, the second colour.
    /// </summary>
    void GetNumbers()
    {
        // With 5 or fewer sheep the first colour gets 1 or 2, and since the total is at least 4,
        // at least two positions remain for the rest.
        if (MaxSheepIndex <= 5)
        {
            // Random.Range with int arguments excludes the upper bound, so alterSheepCount is 1 or 2
            // here.
            alterSheepCount = Random.Range(1, 3);
        }
        else
        {
            int i = 0;
            if (MaxSheepIndex == 7 || MaxSheepIndex == 6)
            {
                i = Random.Range(2, 4);
            }
            else if (MaxSheepIndex >= 8)
            {
                i = Random.Range(3, 6);
            }
            // The upper bound is MaxSheepIndex / 2 in integer division. For 7 sheep that is 3, so
            // with i of 2 the count is 2.
            alterSheepCount = Random.Range(i, MaxSheepIndex / 2);
        }
        // Repeats until otherSheepindex differs from the colour in usedSheepindex; this needs the
        // randomizer to be able to return another value.
        do
        {
            otherSheepindex = alterSheepRandom.getRandom();
        }
        while (usedSheepindex.Contains(otherSheepindex));
    }

    /// <summary>
    /// Spawns alterSheepCount sheep of colour alterSheepindex, then the rest in colour
    /// otherSheepindex. Each spawned sheep's position index goes into the white or black list, and
    /// those list counts are the expected answers.
    /// </summary>
    public IEnumerator SpawnAlterSheep()
    {
        yield return new WaitForSeconds(0.5f);

        // Position i gets the first colour while i is below alterSheepCount, and the second colour
        // after that. Example: 6 sheep with alterSheepCount 2 and alterSheepindex 1 put positions
        // 0 and 1 in blackJumpedSheeps and 2 to 4 in whiteJumpedSheeps. Position 5 also goes to
        // whiteJumpedSheeps through lastSheepindex.
        for (int i = 0; i < MaxSheepIndex; i++)
        {
            GameObject SpSheep;
            if (i >= alterSheepCount)
            {
                // The last sheep uses Sheeps[lastSheepindex]. lastSheepindex is never assigned, so
                // it stays at its default of 0.
                if (i == MaxSheepIndex - 1)
                {
                    SpSheep = Instantiate(Sheeps[lastSheepindex], InstancePosition.position, Quaternion.identity);
                    SpSheep.transform.DOMove(jumpBarrier.transform.position, 0.1f).SetEase(Ease.Linear);
                    if(lastSheepindex==0)
                    {
                        whiteJumpedSheeps.Add(i);
                    }
                    else
                    {
                        blackJumpedSheeps.Add(i);
                    }
                    
                }
                else
                {
                    SpSheep = Instantiate(Sheeps[otherSheepindex], InstancePosition.position, Quaternion.identity);
                    SpSheep.transform.DOMove(jumpBarrier.transform.position, 0.1f).SetEase(Ease.Linear);
                    if (otherSheepindex == 0)
                    {
                        whiteJumpedSheeps.Add(i);
                    }
                    else
                    {
                        blackJumpedSheeps.Add(i);
                    }                   
                }
            }
            else
            {
                SpSheep = Instantiate(Sheeps[alterSheepindex], InstancePosition.position, Quaternion.identity);
                SpSheep.transform.DOMove(jumpBarrier.transform.position, 0.1f).SetEase(Ease.Linear);
                if (alterSheepindex == 0)
                {
                    whiteJumpedSheeps.Add(i);
                }
                else
                {
                    blackJumpedSheeps.Add(i);
                }                
            }
            yield return new WaitForSeconds(1);
        }
        for (int i = 0; i < sheep.sheepWoods.Length; i++)
        {
            sheep.sheepWoods[i].transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(0.2f);
        }
        // Same ending as SpawnSheep. The logged counts are the answers SheepWoodJumps checks.
        sheep.WoodClick = true;
        rell.canClick = true;
        Debug.Log("Au sarit " + whiteJumpedSheeps.Count + " oi albe");
        Debug.Log("Au sarit " + blackJumpedSheeps.Count + " oi negre");
    }
}
