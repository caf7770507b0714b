/*
 * Sets up each round of season objects and tracks level progress. DoStart marks one entry of
 * seasonObjects as "bad", showing a child from a season other than Map.mapIndex, and marks every
 * other entry "good" with the current season's child. Update feeds the progress of the "MAIN_MOVE"
 * tween into the bar and switches rock colliders on or off by the hedgehog's height. TweenComplete
 * either ends the game through hog.endGameGood on the last season or advances to the next season
 * after delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelbeRio.GameUtil;
using DG.Tweening;
using SelbeRio.Sound;
using SelbeRio.Visual;

public class SetSeasonObjects : MonoBehaviour {

    int badIndex;
    public ObjectSequence Seasons;
    public ObjectSequence SeasonsBg;
    public ObjectSequence[] seasonObjects;
    Randomizer badObjectRandom;
    public GameObject BlackBG;
    public GameObject hedgehog;
    /// <summary>
    /// Make transform of rocks gameobjects(child to rock)
    /// </summary>
    public Transform[] rocks;
    public ScalingBar bar;
    public float delay;
    Randomizer ChildObjectRandom;
    public IndexMap Map;
    public HedgehogSetup hog;
    bool tweenPlay = true;
    void Start()
    {
        badObjectRandom = new Randomizer(0, seasonObjects.Length - 1, true);
        ChildObjectRandom = new Randomizer(0, 3, true);
        DoStart();
    }
    void Update()
    {
        if (tweenPlay)
        {
            // Uses the first tween with id "MAIN_MOVE"; ElapsedPercentage gives a fraction, so
            // 0.25 becomes 25.
            bar.precentage = DOTween.TweensById("MAIN_MOVE", false)[0].ElapsedPercentage(true) * 100f;
        }
        // Rock colliders are active only while the hedgehog is at y = -1.9 or higher.
        if (hedgehog.transform.position.y >= -1.9f)
        {
            foreach (Transform rock in rocks)
            {
                rock.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        else
        {
            foreach (Transform rock in rocks)
            {
                rock.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }

    public void DoStart()
    {
        badIndex = badObjectRandom.getRandom(false);
        int badSeason = 0;
        // Redraws until the value differs from Map.mapIndex, so the bad object always shows
        // another season's child.
        do
        {
            badSeason = ChildObjectRandom.getRandom(false);
        }
        while (badSeason == Map.mapIndex);
        Debug.Log(badSeason);
        seasonObjects[badIndex].setCurrentChildIndex(badSeason);
        // A random grandchild is shown for the bad entry, and its CircleCollider2D and tag make it
        // collectible as "bad".
        seasonObjects[badIndex].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(ChildObjectRandom.getRandom(false));
        seasonObjects[badIndex].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<CircleCollider2D>().enabled = true;
        seasonObjects[badIndex].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.gameObject.tag = "bad";
        for (int i = 0; i < seasonObjects.Length; i++)
        {
            if (i != badIndex)
            {
                // Every other entry shows the current season's child with a random grandchild
                // tagged "good".
                seasonObjects[i].setCurrentChildIndex(Map.mapIndex);
                seasonObjects[i].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(ChildObjectRandom.getRandom(false));
                seasonObjects[i].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<CircleCollider2D>().enabled = true;
                seasonObjects[i].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.gameObject.tag = "good";
            }
        }
    }

    public void TweenComplete()
    {
        BlackBG.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f).SetEase(Ease.OutCubic);
        // The last season is reached when mapIndex is childCount - 1; with 4 seasons, mapIndex 3
        // ends the game.
        if (Map.mapIndex >= Seasons.transform.childCount - 1)
        {
            StopGame();
        }
        else
        {
            StartCoroutine(Next(delay));
            // Stops Update reading the tween until Next sets the flag back.
            tweenPlay = false;
        }
    }

    public IEnumerator Next(float delay)
    {
        yield return new WaitForSeconds(delay);
        BlackBG.GetComponent<SpriteRenderer>().DOFade(0f, 0.2f).SetEase(Ease.OutCubic);
        // After the delay the screen fades in and both sequences switch to the next season index.
        Map.mapIndex++;
        Seasons.setCurrentChildIndex(Map.mapIndex);
        SeasonsBg.setCurrentChildIndex(Map.mapIndex);
        tweenPlay = true;
    }

    private void StopGame()
    {
        tweenPlay = false;
        Debug.Log("END GAME GOOD");
        hog.endGameGood();
    }
}
