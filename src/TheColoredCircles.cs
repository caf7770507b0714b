/*
 * Runs an ordering game with circles. Each circle shows a distinct random child index and a random
 * colour pair, and the player must click them in ascending child-index order, following the sorted
 * usedCircles list. A correct click makes the toucan carry the circle away and throw it onto the
 * giraffe. A wrong click costs a life and swaps the giraffe's head for 2 s. Clicks stay blocked
 * until a thrown circle's contact reaches CircleEntered. Once toAsk circles have been thrown, the
 * next such contact ends the game with die(1).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelbeRio.Visual;
using SelbeRio.GameUtil;
using SelbeRio.Events;
using SelbeRio.Interface;
using SelbeRio.Sound;
using DG.Tweening;

public class TheColoredCircles : MainGameScript
{

    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public ObjectSequence[] circles;
    public GameObject giraffeHead;
    public GameObject giraffeBody;
    public ParticleSystemCleaner GoodEffect;

    private Randomizer getRandomCircle;
    private int CircleIndex;
    public Transform frame;
    public GameObject Tucan;

    private int index;
    private Vector3 circleGoPosition;
    public float Y_angle;
    public float JumpPower;
    public float goDuration;
    /// <summary>
    /// Target number of throws; Asked counts the throws started so far.
    /// </summary>
    public int toAsk;
    [ReadOnly]
    public int Asked;

    /// <summary>
    /// After DoCircleSetup this holds every assigned child index in ascending order;
    /// usedCircles[index] is the next index the player must pick.
    /// </summary>
    private List<int> usedCircles = new List<int>();

    private bool canClick = true;
    public float X_angles=0.6f;
    /// <summary>
    /// Each entry is the first of two adjacent child indices that together show one colour.
    /// </summary>
    private int[] CircleCollor = { 0, 2, 4, 6, 8 };
    private List<int> usedCollorIndex = new List<int>();
    private bool stop;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    // Use this for initialization
    void Start()
    {
        /* INTERNAL */
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        getRandomCircle = new Randomizer(0, circles.Length - 1, true);

        foreach (ObjectSequence item in circles)
        {
            item.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += SelectCircle;
        }

        // The giraffe body reports contacts; each correctly picked circle is hooked to the same
        // handler.
        giraffeBody.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += CircleEntered;

        // The frame slides to x = 8 over 1.5 s at the start.
        frame.transform.DOMoveX(8.0f, 1.5f).SetEase(Ease.Linear); ;

        DoCircleSetup();

    }

    private void CircleEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Contacts with the giraffe body object are skipped. Any other collider that enters has
        // its Rigidbody2D switched to dynamic.
        if (!other.name.Contains("girafa_body"))
        {
            other.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
           
            // Asked rises when the throw starts, so once the last throw lands its contact ends the
            // game instead of re-enabling clicks.
            if (Asked>=toAsk)
            {
                EndGame();
                // Set after EndGame, so only the first contact past the limit calls die(1).
                stop = true;
            }

            else
            {
                canClick = true;
            }
        }
    }

    private void SelectCircle(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            int targetIndex = System.Array.IndexOf(circles, target);

            // For example, child indices assigned as 3, 0, 5 sort to [0, 3, 5], so the circle
            // showing 0 must be clicked first.
            if (circles[targetIndex].CurrentChildIndex == usedCircles[index])
            {
                sManager.Play(clickFXClip);

                // The thrown circle now reports its own contacts too, so landing on an earlier
                // circle also counts.
                circles[targetIndex].gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += CircleEntered;

                canClick = false;
                // Each correct pick moves the landing spot 0.05 along x. Starting from 0.6, the
                // first circle lands 0.55 left of the head's second child.
                X_angles -= 0.05f;
                circleGoPosition = new Vector3(giraffeHead.transform.GetChild(1).transform.position.x - X_angles, giraffeHead.transform.position.y + Y_angle);

                Debug.Log("Good Click");

                // The toucan appears 4 units to the right of the chosen circle.
                Vector3 ToucanPos = new Vector3(circles[targetIndex].transform.position.x+4 , circles[targetIndex].transform.position.y, 0);
                Tucan.transform.position = ToucanPos;
            
                Vector3 goV3 = new Vector3(0, 0, -10.0f);
                Vector3 comeV3 = new Vector3(0, 0, 10.0f);

                Tucan.transform.GetChild(1).transform.DORotate(comeV3, 0.2f).SetEase(Ease.Linear);

                // After a 0.5 s delay the toucan's first child turns 10 degrees over 0.2 s, and
                // the throw begins once that turn completes.
                Tucan.transform.GetChild(0).transform.DORotate(goV3, 0.2f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(() =>
                {
                    TrowTheCircle(targetIndex);
                });

                // Runs alongside the turn, moving the toucan to x = 10.5.
                Tucan.transform.DOMoveX(10.5f, 0.5f).SetEase(Ease.Linear).SetDelay(0.5f);

                // Advances to the next expected index right away, before the throw finishes.
                index++;
            }
            else
            {
                sManager.Play(badFXClip);

                canClick = false;
                Debug.Log("Bad Click");
                // Shows the second head child in place of the first and shakes it; ResetHead swaps
                // them back.
                giraffeHead.transform.GetChild(0).gameObject.SetActive(false);
                giraffeHead.transform.GetChild(1).gameObject.SetActive(true);

                Vector3 ReverseRotation = new Vector3(0, 0, -10.0f);
                giraffeHead.transform.GetChild(1).transform.DOPunchRotation(ReverseRotation, 2f, 4, 2f);
                // The coroutine also re-enables clicks after 2 s, and it still runs if die(0) is
                // called below.
                StartCoroutine(ResetHead());

                if (lifeHUD.decreaseLifes()<=0)
                {
                    Debug.Log("END GAME BAD!!!");
                    die(0);

                }
            }



        }
    }
    

    private IEnumerator ResetHead()
    {
        yield return new WaitForSeconds(2f);
        giraffeHead.transform.GetChild(0).gameObject.SetActive(true);
        giraffeHead.transform.GetChild(1).gameObject.SetActive(false);
        canClick = true;
    }

    private void DoCircleSetup()
    {
        int usedCollor=0;
        for (int i = 0; i < circles.Length; i++)
        {
            do
            {
                // Random.Range with int arguments excludes the upper bound, so usedCollor is 0 to
                // 3 here.
                usedCollor = UnityEngine.Random.Range(0, CircleCollor.Length-1);
            }
            while (usedCollorIndex.Contains(usedCollor));
           
            usedCollorIndex.Add(usedCollor);
            // After four picks the list is emptied, so a colour repeats only once the other three
            // have been used in that round.
            if (usedCollorIndex.Count >= 4)
            {
                usedCollorIndex.Clear();
            }
            do
            {
                // Redraws until the index is unused, so every circle gets a distinct child index.
                // This needs the randomizer to offer at least as many values as there are circles.
                CircleIndex = getRandomCircle.getRandom();
            }
            while (usedCircles.Contains(CircleIndex));

            usedCircles.Add(CircleIndex);

            
            circles[i].setCurrentChildIndex(CircleIndex);

            // Hides every colour child of the chosen child before showing exactly one pair.
            for (int j = 0; j < circles[i].CurrentChild.transform.childCount; j++)
            {
                circles[i].CurrentChild.transform.GetChild(j).gameObject.SetActive(false);
            }

            // The pair k and k + 1 make up the chosen colour.
            circles[i].CurrentChild.transform.GetChild(CircleCollor[usedCollor]).gameObject.SetActive(true);
            circles[i].CurrentChild.transform.GetChild(CircleCollor[usedCollor]+1).gameObject.SetActive(true);
        }

        // Sorting turns the assigned indices into the required click order.
        usedCircles.Sort();
    }

    private void TrowTheCircle(int targetIndex)
    {
        // Counts the throw as it starts; CircleEntered compares this count with toAsk.
        Asked++;
        for (int i = 0; i < Tucan.transform.childCount; i++)
        {
            // Every toucan child turns back, but only the first child's turn carries the throw,
            // so the ring is moved and jumped once.
            Tween turnBack = Tucan.transform.GetChild(i).transform.DORotate(Vector3.zero, 0.1f).SetEase(Ease.Linear).SetDelay(0.2f);
            if (i > 0)
            {
                continue;
            }
            turnBack.OnComplete(()=> {

                // The circle travels with the toucan while it flies to x = 14.
                circles[targetIndex].transform.parent = Tucan.transform;

                Tucan.transform.DOMoveX(14.0f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {

                    // Detached before the jump so the circle moves on its own.
                    circles[targetIndex].transform.parent = null;


                    // circleGoPosition was computed at click time; clicks stay blocked until a
                    // landing contact, so the value is not replaced mid-flight.
                    circles[targetIndex].transform.DOJump(circleGoPosition, JumpPower, 0, goDuration).SetEase(Ease.Linear).OnComplete(() =>
                    {

                        sManager.Play(goodFXClip);
                        Vector3 rotation = new Vector3(0, 0, -5f);
                        // Int Range excludes the upper bound, so the shake uses 3 to 5 vibrations.
                        int Vibration = UnityEngine.Random.Range(3, 6);
                        circles[targetIndex].transform.DOPunchRotation(rotation, 2f, Vibration, 1f);
                        Instantiate(GoodEffect, circles[targetIndex].transform.position, transform.rotation);
                        // The landed circle becomes a solid body under gravity and no longer
                        // responds to clicks.
                        circles[targetIndex].GetComponent<BoxCollider2D>().isTrigger = false;
                        circles[targetIndex].GetComponent<Rigidbody2D>().gravityScale = 1;
                        circles[targetIndex].GetComponent<SequenceMouseEvent>().enabled = false;

                    });

                });
            });

        }



    }

    void EndGame()
    {
        
        // Guards against a second die(1) when further contacts arrive after the end.
        if (!stop)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }

    }


}
