/*
 * Runs rounds of finding hidden items. In each round a random picture not used in an earlier round
 * is shown in both the left and right sequences, and the right picture's items are made clickable.
 * Each find fades the item in, spawns the good effect and flips the next progress circle. Once the
 * number of finds reaches maxHiddenObjectsIndex, Asked goes up, and two seconds later the game
 * either ends with die(1), when Asked has reached ToAsk, or resets the circles and calls DoStart
 * for a new picture.
 */
using UnityEngine;
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Visual;
using System.Collections;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using System.Collections.Generic;

public class SearchForMissingItems : MainGameScript
{
    public AudioClip goodFX;
    public ObjectSequence LeftImageSequence;
    public ObjectSequence RightImageSequence;
    public ParticleSystemCleaner goodEffect;

    public TheCursorDoubles cursor;

    public GameObject[] circles;

    Randomizer leftImageRandom;
    int leftImageIndex;

    Transform[] hiddenObjects;

    int circleIndex = 0;

    public int maxHiddenObjectsIndex;

    [ReadOnly]
    public int Asked = 0;

    public int ToAsk;

    bool CanClick = true;

    SoundManager sManager;
    SoundClip goodFXClip;

    List<int> PreviousIndex = new List<int>();


    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");

        Debug.Log(LeftImageSequence.transform.childCount);

        leftImageRandom = new Randomizer(0, LeftImageSequence.transform.childCount - 1, true);

        DoStart();
    }

    void DoStart()
    {
        circleIndex = 0;

        // Draws again until it gets a picture not shown in an earlier round, so each round uses a
        // different picture.
        do
        {
            leftImageIndex = leftImageRandom.getRandom(false);
        } while (PreviousIndex.Contains(leftImageIndex));

        PreviousIndex.Add(leftImageIndex);

        LeftImageSequence.setCurrentChildIndex(leftImageIndex);

        RightImageSequence.setCurrentChildIndex(leftImageIndex);

        // Two items start out fully visible with their colliders off, so they are shown already
        // and can't be clicked as finds.
        for (int i = 0; i < 2; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so any child can be picked.
            int itemIndex = UnityEngine.Random.Range(0, RightImageSequence.CurrentChild.transform.GetChild(0).transform.childCount);
            RightImageSequence.CurrentChild.transform.GetChild(0).transform.GetChild(itemIndex).gameObject.GetComponent<SpriteRenderer>().DOFade(1, 0);
            RightImageSequence.CurrentChild.transform.GetChild(0).transform.GetChild(itemIndex).gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        }

        hiddenObjects = RightImageSequence.CurrentChild.transform.GetChild(0).transform.GetComponentsInChildren<Transform>();

        // Starts at 1 because GetComponentsInChildren also returns the container's own Transform
        // at index 0; only its descendants get click handlers.
        for (int u = 1; u < hiddenObjects.Length; u++)
        {
            hiddenObjects[u].gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedHiddenObject;
        }

        CanClick = true;

        Debug.Log("Loaded!");
    }

    void ClickedHiddenObject(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && CanClick)
        {
            sManager.Play(goodFXClip);

            float delay = 2f;

            int index = System.Array.IndexOf(hiddenObjects, target.transform);

            hiddenObjects[index].GetComponent<SpriteRenderer>().DOFade(1, 0.3f).SetEase(Ease.Linear);

            Instantiate(goodEffect, hiddenObjects[index].transform.position, Quaternion.identity);

            hiddenObjects[index].GetComponent<PolygonCollider2D>().enabled = false;

            // In the current circle, child 0 is hidden and child 1 shown to mark one more find.
            circles[circleIndex].transform.GetChild(0).gameObject.SetActive(false);

            circles[circleIndex].transform.GetChild(1).gameObject.SetActive(true);

            circleIndex += 1;

            // Example: with maxHiddenObjectsIndex 3, the third find fills circles 0 to 2 and ends
            // the round, so circles needs at least that many entries.
            if (circleIndex >= maxHiddenObjectsIndex)
            {
                CanClick = false;

                Asked += 1;

                Debug.Log("Load next part...!!!");
                StartCoroutine( InvokeNext(delay) );
            }
        }
    }

    IEnumerator InvokeNext(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Runs after the delay, while clicks are still off, so no find can land between rounds.
        if (Asked >= ToAsk)
        {
            CanClick = false;

            CancelInvoke();
            Debug.Log("END GAME GOOD !!!");
            die(1);
        }
        else
        {
            for (int w = 0; w < circles.Length; w++)
            {
                circles[w].transform.GetChild(0).gameObject.SetActive(true);
                circles[w].transform.GetChild(1).gameObject.SetActive(false);
            }

            DoStart();
        }
    }
}
