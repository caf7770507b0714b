/*
 * Spawns a good robot at this object's position every robotSpawnTime seconds until the main
 * script's isEnd is set, registers it with the main script so it can be selected, and tweens it to
 * one of goodRobotPositions picked by the Randomizer.
 */
using DG.Tweening;
using SelbeRio.GameUtil;
using UnityEngine;

public class FactoryController : MonoBehaviour
{
    public GatherResourceOnMars mainScript;
    public GameObject goodRobotPrefab;
    public Transform[] goodRobotPositions;

    public float robotSpawnTime = 10.0f;
    public float goodRobotMoveSpeed = 0.5f;

    private float robotSpawnTimeCounter;

    private Randomizer rndPosition;

    // Use this for initialization
    void Start()
    {
        rndPosition = new Randomizer(goodRobotPositions, true);
    }

    // Update is called once per frame
    void Update()
    {
        if (mainScript.isEnd)
            return;

        robotSpawnTimeCounter += Time.deltaTime;
        if (robotSpawnTimeCounter >= robotSpawnTime)
        {
            // Resetting to zero drops any time past the threshold, so spawns come slightly later
            // than exactly every robotSpawnTime seconds.
            robotSpawnTimeCounter = 0;
            GameObject newRobot = Instantiate(goodRobotPrefab, transform.position, Quaternion.identity);

            mainScript.AddNewGoodRobotToList(newRobot);

            // goodRobotMoveSpeed is DOMove's duration in seconds, so a larger value moves the
            // robot more slowly.
            newRobot.transform.DOMove(goodRobotPositions[rndPosition.getRandom(false)].position, goodRobotMoveSpeed).SetEase(Ease.InOutQuad);
        }
    }
}
