/*
 * Controls a penguin that jumps on up input and ducks on down input, with collisions with ice,
 * water and collectible items driving its state. canClick allows a jump and downClick allows a
 * duck. Touching ice opens both, while jumping, ducking or hitting the water closes them. Bad
 * items and water each take a life, with die(0) at zero. A water hit plays a whale sequence, then
 * fades the screen and puts the penguin back at its start on a resumed platform, while the
 * progress bar follows the MAIN_MOVE tween each frame.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using SelbeRio.Visual;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Interface;
using SelbeRio.GameUtil;
using DG.Tweening;

public class PinguinController : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    [HideInInspector]
    public SoundManager sManager;
    [HideInInspector]
    public SoundClip goodFXClip;
    [HideInInspector]
    public SoundClip badFXClip;

    public bool canClick = false;
    private bool isMoving = true;
    public bool downClick = true;
    public float RangeVelocity;
    public Transform platform;
    public GameObject whaleColl;
    public GameObject whiteBG;
    public ScalingBar bar;
    public ParticleSystemCleaner SplashEffect;
    public ObjectSequence head;
    public ObjectSequence body;

    private Vector3 pinguPosition;

    void Start ()
    {
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Kept so that RessetGame can put the penguin back after a water hit.
        pinguPosition = this.transform.position;

        gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += OnAce;
        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += CollectedCircles;

        // Input stays closed until the first contact with ice.
        downClick = false;
        canClick = false;
    }

    /// <summary>
    /// Reads the item type from the name of the current child of the first ObjectSequence under the
    /// collider's object, and ignores names with neither "good" nor "bad". The item is hidden
    /// rather than destroyed. The head shows face 1 for good or 2 for bad for half a second.
    /// </summary>
    void CollectedCircles(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.transform.GetComponentInChildren<ObjectSequence>().CurrentChild.name.Contains("good"))
        {
            Debug.Log("Good letter!");

            sManager.Play(goodFXClip);

            head.setCurrentChildIndex(1);

            other.gameObject.SetActive(false);

            StartCoroutine(returnIdleHead());
        }
        else if (other.transform.GetComponentInChildren<ObjectSequence>().CurrentChild.name.Contains("bad"))
        {
            Debug.Log("Bad letter!");

            sManager.Play(badFXClip);

            // On the last life all coroutines are stopped, so no head reset runs after die(0).
            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;
                StopAllCoroutines();
                Debug.Log("END GAME BAD");
                die(0);
                return;
            }

            head.setCurrentChildIndex(2);

            other.gameObject.SetActive(false);

            StartCoroutine(returnIdleHead());
        }
    }

    IEnumerator returnIdleHead()
    {
        yield return new WaitForSeconds(0.5f);
        head.setCurrentChildIndex(0);
    }

    /// <summary>
    /// Ice contact is any name containing "icePart" and restores both inputs and the idle body.
    /// Water contact must be named exactly "whaterCollider". It locks input, pauses the platform
    /// tween and makes the body kinematic, then takes a life.
    /// </summary>
    void OnAce(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("icePart"))
        {
            canClick = true;
            downClick = true;
            body.setCurrentChildIndex(0);
        }
        if (other.name == "whaterCollider")
        {
            canClick = false;
            downClick = false;
            head.setCurrentChildIndex(2);
            platform.GetComponent<DOTweenAnimation>().DOPause();
            // While the body is kinematic, HeadReturn won't reopen input; only RessetGame sets it
            // back to Dynamic.
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
           
            sManager.Play(badFXClip);

            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;
                StopAllCoroutines();
                Debug.Log("END GAME BAD");
                die(0);
                return;
            }

            CommingWhale();
        }
    }

    void Update()
    {
            if (isMoving)
            {
                // Uses the first tween with id MAIN_MOVE. ElapsedPercentage runs from 0 to 1, so
                // 0.25 shows as 25 on the bar.
                bar.precentage = DOTween.TweensById("MAIN_MOVE")[0].ElapsedPercentage() * 100f;
            }

            // These key checks are true on every frame a key is held, so only canClick and
            // downClick stop a held key from repeating its action.
            if (Input.GetButton("Jump") || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                if (canClick == true)
                {
                    UpArrow();
                }
            }
            if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
            {
                if (downClick == true)
                {
                    DownArrow();
                }
            }
    }

    /// <summary>
    /// Jumping closes the duck. Up input stays open while y is below 0, so holding up keeps
    /// resetting the velocity until the penguin reaches y 0. After that, jumping is closed until
    /// ice is touched again.
    /// </summary>
    void UpArrow()
    {
        downClick = false;
        if (transform.position.y >= 0)
        {
            canClick = false;
        }
        body.setCurrentChildIndex(2);
        // Velocity is set rather than added, so each call gives the same upward speed,
        // RangeVelocity.
        GetComponent<Rigidbody2D>().velocity = Vector2.up * RangeVelocity;
    }

    /// <summary>
    /// Closes both inputs, shows body frame 1 and shifts the head by (-0.15, -0.2). HeadReturn
    /// undoes exactly this offset one second later.
    /// </summary>
    void DownArrow()
    {
        downClick = false;
        canClick = false;
        body.setCurrentChildIndex(1);

        Vector3 headDownPosition = new Vector3(head.transform.position.x - 0.15f, head.transform.position.y - 0.2f);

        head.transform.position = headDownPosition;
        StartCoroutine(HeadReturn());
    }

    /// <summary>
    /// Lifts the whale to y -5, then splashes, hides the penguin's first two children and turns the
    /// whale's first two children to zero rotation. After a 0.5 s delay the whale sinks to y -8,
    /// RessetGame starts and both inputs stay closed.
    /// </summary>
    void CommingWhale()
    {
        whaleColl.transform.DOMoveY(-5f, 0.3f).SetEase(Ease.Linear).OnComplete
            (() =>
            {
                Instantiate(SplashEffect, transform.position, Quaternion.identity);
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(false);
                whaleColl.transform.GetChild(0).transform.DOLocalRotate(Vector3.zero, 0.2f).SetEase(Ease.Linear);
                whaleColl.transform.GetChild(1).transform.DOLocalRotate(Vector3.zero, 0.2f).SetEase(Ease.Linear); ;
                whaleColl.transform.DOMoveY(-8, 0.3f).SetDelay(0.5f).SetEase(Ease.Linear).OnComplete
                (() =>
                {
                    RessetGame();
                    downClick = false;
                    canClick = false;
                }
                );    
            }
            );
    }

    /// <summary>
    /// Closes all input and stops the bar updates, then fades the white background in over 0.5 s
    /// before die(1).
    /// </summary>
    public void End_Game()
    {
        isMoving = false;
        canClick = false;
        downClick = false;

        whiteBG.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).OnComplete
            (() =>
            {
                Debug.Log("END GAME GOOD");
                die(1);
            }
             );

    }

    /// <summary>
    /// Adds back the offset DownArrow took away, so each duck must be matched by one return for the
    /// head to stay in place.
    /// </summary>
    IEnumerator HeadReturn()
    {
        yield return new WaitForSeconds(1f);
        Vector3 headUpPosition = new Vector3(head.transform.position.x + 0.15f, head.transform.position.y + 0.2f);
        head.transform.position = headUpPosition;
        body.setCurrentChildIndex(0);
        // Input stays locked while the whale scene holds the body kinematic.
        if (GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
        {
            canClick = true;
            downClick = true;
        }
    }

    /// <summary>
    /// Fades to white over 1 s. While the screen is fully white it restores the head face, the
    /// platform tween, the start position, the whale children's -30 and 30 degree rotations and the
    /// hidden children. The body becomes Dynamic again only after the 0.4 s fade out, and input
    /// reopens on the next ice contact in OnAce.
    /// </summary>
    void RessetGame()
    {
        whiteBG.GetComponent<SpriteRenderer>().DOFade(1f, 1f).OnComplete
            (() =>
             {
                 head.setCurrentChildIndex(0);
                 whiteBG.GetComponent<SpriteRenderer>().DOFade(0f, 0.4f).OnComplete
                     (() =>
                     {
                         GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                     }
                     );
                 platform.GetComponent<DOTweenAnimation>().DOPlay();
                 transform.position = pinguPosition;
                 whaleColl.transform.GetChild(0).transform.rotation = Quaternion.Euler(0, 0, -30);
                 whaleColl.transform.GetChild(1).transform.rotation = Quaternion.Euler(0, 0, 30);
                 transform.GetChild(0).gameObject.SetActive(true);
                 transform.GetChild(1).gameObject.SetActive(true);
                 body.setCurrentChildIndex(0);
             }
        );
    }
}
