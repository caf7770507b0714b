/*
 * Runs the Mars gathering round by wiring click handlers onto the mountains, the tower and each
 * good robot. A robot click followed by a mountain click becomes a mining assignment, and bad
 * robots are spawned to walk to the good-robot factory. Robots report deliveries through
 * CheckForWin, and the tower removes attackers through DestroyEnemy. The isEnd and canClick flags,
 * also read by the other scripts, stop spawning, shooting, aging and input once a win or the loss
 * begins. The result goes to die after the end effect finishes: 1 for a win, 0 for a loss.
 */
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Interface;
using SelbeRio.Visual;
using System.Collections.Generic;
using UnityEngine;
public class GatherResourceOnMars : MainGameScript
{
    public ParticleSystemCleaner goodEffectPrefab, explodeEffectPrefab;
    public GameObject[] mountains;
    /// <summary>
    /// Parallel to mountains, as are middlePoints, factoryTransforms and factoryBarTransforms: a
    /// mountain's index in mountains selects its entry in each, so all must share that order and
    /// have at least as many entries.
    /// </summary>
    public MartianMountainController[] mountainMineControllers;
    public Transform[] middlePoints, factoryTransforms, factoryBarTransforms;
    public ObjectSequence tower;
    public GameObject badRobotPrefab;
    /// <summary>
    /// enemyDamage is added to the factory life bar's x scale for each bad robot that arrives; the
    /// bar reaching about 1 loses the round.
    /// </summary>
    public float badRobotSpawnTime = 10.0f, badRobotSpeed = 5.0f, enemyDamage = 0.2f;
    public Transform badRobotSpawnPoint;
    public Transform goodRobotFactory, goodRobotFactoryLifeBar;
    public GameObject firstGoodRobot;
    public bool canClick;
    public List<GameObject> goodRobots;


    /// <summary>
    /// True while no robot is selected; a robot click clears it and stores that robot in
    /// currentGoodRobotClicked until a mountain click, or that robot's death, restores it.
    /// </summary>
    private bool canGoodRobotBeClicked;
    private GameObject currentGoodRobotClicked;
    private float badRobotSpawnCounter;

    [HideInInspector]
    public bool isEnd;
    /// <summary>
    /// A new spawn overwrites this reference, so the tower and the factory damage act on the most
    /// recently spawned bad robot.
    /// </summary>
    [HideInInspector]
    public GameObject currentBadRobot;

    // Use this for initialization
    void Start()
    {
        foreach (GameObject m in mountains)
        {
            m.GetOrAddComponent<MouseEventSystem>().MouseEvent += MountainClicked;
        }

        tower.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += TowerClicked;

        goodRobots = new List<GameObject>();

        // The robot already placed in the scene is registered like spawned ones so it can be
        // selected from the start.
        AddNewGoodRobotToList(firstGoodRobot);

        // Input stays disabled until putQ runs, which enables both clicking and robot selection.
        putQ();
    }

    public void AddNewGoodRobotToList(GameObject newGoodRobot)
    {
        goodRobots.Add(newGoodRobot);

        newGoodRobot.GetOrAddComponent<MouseEventSystem>().MouseEvent += GoodRobotClicked;
    }

    private void GoodRobotClicked(GameObject target, MouseEventType type)
    {
        switch (type)
        {
            case MouseEventType.CLICK:
                {
                    // A robot click while another is already selected is ignored, so the first
                    // selection stands until a mountain is chosen.
                    if (!canClick || !canGoodRobotBeClicked)
                        return;

                    canGoodRobotBeClicked = false;
                    currentGoodRobotClicked = target;

                    break;
                }
        }
    }

    private void TowerClicked(ObjectSequence target, MouseEventType type)
    {
        switch (type)
        {
            case MouseEventType.CLICK:
                {
                    if (!canClick)
                        return;

                    break;
                }
        }
    }

    private void MountainClicked(GameObject target, MouseEventType type)
    {
        switch (type)
        {
            case MouseEventType.CLICK:
                {
                    if (!canClick)
                        return;

                    // A mountain click acts only when a robot is selected; otherwise it is
                    // ignored.
                    if (canGoodRobotBeClicked || currentGoodRobotClicked == null)
                        return;

                    // The handler is registered only on mountains, so the index is found; for the
                    // second mountain (index 1) the robot mines mountainMineControllers[1], passes
                    // middlePoints[1], delivers to factoryTransforms[1], drains
                    // factoryBarTransforms[1] and carries sequence child 2.
                    int mountainPos = System.Array.IndexOf(mountains, target);

                    GoodRobotController controller = currentGoodRobotClicked.GetComponent<GoodRobotController>();
                    controller.mountainToMine = mountainMineControllers[mountainPos];
                    controller.middlePoint = middlePoints[mountainPos];
                    controller.factoryToDeliver = factoryTransforms[mountainPos];
                    controller.factoryToDeliverBar = factoryBarTransforms[mountainPos];
                    controller.minedSequenceIndex = mountainPos + 1;

                    controller.StartWorking();

                    currentGoodRobotClicked = null;
                    canGoodRobotBeClicked = true;

                    break;
                }
        }
    }

    /// <summary>
    /// Unhooks the click handler so a destroyed robot can no longer be selected; a dying selected
    /// robot is dropped so another can be selected.
    /// </summary>
    public void RemoveGoodRobotFromList(GameObject goodRobotDieing)
    {
        if (goodRobots.Contains(goodRobotDieing))
        {
            goodRobotDieing.GetComponent<MouseEventSystem>().MouseEvent -= GoodRobotClicked;
            goodRobots.Remove(goodRobotDieing);

            if (goodRobotDieing == currentGoodRobotClicked)
            {
                currentGoodRobotClicked = null;
                canGoodRobotBeClicked = true;
            }
        }
    }

    void putQ()
    {
        canClick = true;
        canGoodRobotBeClicked = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isEnd)
            return;

        badRobotSpawnCounter += Time.deltaTime;
        if(badRobotSpawnCounter > badRobotSpawnTime)
        {
            badRobotSpawnCounter = 0;

            currentBadRobot = Instantiate(badRobotPrefab, badRobotSpawnPoint.position, Quaternion.identity);
            // Only x is tweened, linearly over badRobotSpeed seconds; arrival calls
            // GoodRobotFactoryTakeDamage.
            currentBadRobot.transform.DOMoveX(goodRobotFactory.position.x, badRobotSpeed).SetEase(Ease.Linear).OnComplete(GoodRobotFactoryTakeDamage);
        }
    }

    void GoodRobotFactoryTakeDamage()
    {
        // Returns when no bad robot is tracked, as after DestroyEnemy has cleared it.
        if (currentBadRobot == null)
            return;

        // The bar grows toward 1 as hits accumulate: from a scale of 0 with enemyDamage 0.2 the
        // hits give 0.2, 0.4, 0.6 and 0.8, and the fifth sums to about 1.0, which the 0.999
        // threshold catches despite float rounding.
        float newXScale = goodRobotFactoryLifeBar.localScale.x + enemyDamage;
        if (newXScale >= 0.999f)
        {
            isEnd = true;
            canClick = false;

            // The loss pins the bar at full and stops every good robot's tweens so they freeze in
            // place; EndGame runs once the explosion's particles report done.
            goodRobotFactoryLifeBar.localScale = new Vector3(1, 1, 1);

            foreach (GameObject r in goodRobots)
            {
                r.transform.DOKill();
            }

            ParticleSystemCleaner explosion = Instantiate(explodeEffectPrefab, goodRobotFactory.position, Quaternion.identity);
            explosion.ParticleSystemDone += EndGame;
        }
        else
        {
            goodRobotFactoryLifeBar.localScale = new Vector3(newXScale, 1, 1);

            Destroy(currentBadRobot);
            currentBadRobot = null;
        }
    }

    void EndGame(ParticleSystemEvent target)
    {
        Debug.Log("END GAME BAD");
        die(0);
    }

    public void DestroyEnemy()
    {
        if (currentBadRobot == null)
            return;

        // Killing the tween first keeps its OnComplete from calling GoodRobotFactoryTakeDamage for
        // a robot that is being destroyed.
        currentBadRobot.transform.DOKill();

        Instantiate(explodeEffectPrefab, currentBadRobot.transform.position, Quaternion.identity);

        Destroy(currentBadRobot);

        currentBadRobot = null;
    }

    /// <summary>
    /// Called by a robot after each delivery; the round is won only when every factory bar's x
    /// scale has reached 0, since deliveries shrink the bars and clamp them at 0.
    /// </summary>
    public void CheckForWin()
    {
        bool winClear = true;
        foreach(Transform f in factoryBarTransforms)
        {
            if(f.localScale.x > 0)
            {
                winClear = false;
                break;
            }
        }

        if(winClear)
        {
            isEnd = true;
            canClick = false;

            // Unlike the loss, the win destroys the good robots and the bad robot before the win
            // effect plays at the origin; EndGameGood follows when its particles finish.
            foreach (GameObject r in goodRobots)
            {
                r.transform.DOKill();
                Destroy(r);
            }

            if (currentBadRobot != null)
            {
                currentBadRobot.transform.DOKill();
                Destroy(currentBadRobot);
            }

            ParticleSystemCleaner winEffect = Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity);
            winEffect.ParticleSystemDone += EndGameGood;
        }
    }

    void EndGameGood(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die(1);
    }
}
