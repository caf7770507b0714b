/*
 * Runs a hedgehog that jumps and ducks while objects scroll past. Start registers two
 * collider-event handlers: one on the root for what the hedgehog lands on or runs into, and one on
 * child 0 for objects it touches. Update turns key presses into UpClick and DownClick, which are
 * gated by the canJump and canClick flags, and the collision handlers set those flags back. "good"
 * pickups play a sound and spawn an effect, while "bad" objects and rocks cost a life and call
 * die(0) once none remain. Hitting an obstacle fades blackBG, moves the hedgehog back to its start
 * position and, through Restart, restores its child objects.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SelbeRio.Events;
using SelbeRio;
using SelbeRio.Sound;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Visual;
public class HedgehogSetup : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public float RangeVelocity;
    public ObjectSequence Season;
    public GameObject blackBG;
    public ParticleSystemCleaner goodEffect;
    public ParticleSystemCleaner badEffect;
    public bool canJump;
    /// <summary>
    /// canClick gates DownClick, and isOut tells ResetHedgehog whether to restore the pose; an
    /// obstacle hit clears isOut and landing on "road" sets it again.
    /// </summary>
    bool canClick = true;
    bool isOut = true;
    Vector3 hedgehogInitPosition;
    public float rotationAngle;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        //external sounds SFX
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Saved once here so the obstacle handler can move the hedgehog back after the screen
        // turns black.
        hedgehogInitPosition = transform.position;
        // Both handlers rely on child 0 existing; Update, Restart and the obstacle handler also
        // index children 1 to 3.
        transform.gameObject.GetOrAddComponent<SelbeRio.Events.ColliderEventSystem>().
        ColliderEntered += TheHedgehogFalls;
        transform.GetChild(0).gameObject.GetOrAddComponent<ColliderEventSystem>().
        TriggerEntered += TheHedgehogCollectsObjects;
    }

    void TheHedgehogCollectsObjects(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "good")
        {
            Debug.Log("Good object collected!!!");
            sManager.Play(goodFXClip);
            Instantiate(goodEffect, other.transform.position, Quaternion.identity);
            // The tagged collider sits two levels below the object being hidden, so its
            // grandparent is deactivated.
            other.transform.parent.transform.parent.gameObject.SetActive(false);
        }
        else if (other.tag == "bad")
        {
            Debug.Log("Bad object!!!");
            sManager.Play(badFXClip);
            //player lose a life and game over
            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;
                StopAllCoroutines();
                Debug.Log("END GAME BAD");
                die(0);
                return;
            }
            else
            {
                Instantiate(badEffect, other.transform.position, Quaternion.identity);
                other.transform.parent.transform.parent.gameObject.SetActive(false);
            }
        }
        // Checked by name after the tag branches; for a rock, the collider's own object is hidden
        // instead of its grandparent.
        if (other.name.Contains("rock"))
        {
            Debug.Log("Bad object!!!");
            sManager.Play(badFXClip);
            //player lose a life and game over
            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;
                StopAllCoroutines();
                Debug.Log("END GAME BAD");
                die(0);
            }
            else
            {
                Instantiate(badEffect, other.transform.position, Quaternion.identity);
                other.gameObject.SetActive(false);
            }
        }
    }

    void TheHedgehogFalls(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "road")
        {
            // Landing re-enables child 0's Animator, which UpClick disables, levels the rotation
            // and reopens both inputs; "ac" does the same but leaves isOut unchanged.
            transform.GetChild(0).GetComponent<Animator>().enabled = true;
            isOut = true;
            transform.DORotate(Vector3.zero, 0.2f).SetEase(Ease.OutCubic);
            canJump = true;
            canClick = true;
        }
        if (other.tag == "ac")
        {
            transform.GetChild(0).GetComponent<Animator>().enabled = true;
            transform.DORotate(Vector3.zero, 0.2f).SetEase(Ease.OutCubic);
            canJump = true;
            canClick = true;
        }

        if (other.tag == "obstacles")
        {
            // isOut = false makes any pending ResetHedgehog do nothing; gravity 0 keeps the
            // hedgehog in place while the current season's tween is paused.
            canClick = false;
            isOut = false;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(true);
            Season.CurrentChild.GetComponent<DOTweenAnimation>().DOPause();
            transform.DORotate(Vector3.zero, 0.2f).SetEase(Ease.OutCubic);
            transform.GetComponent<Rigidbody2D>().gravityScale = 0f;
            // The fade to black waits 0.5 s and lasts 0.2 s; only then is the position reset and
            // every tween resumed, including the paused one.
            blackBG.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f).SetDelay(0.5f).OnComplete(() =>
            {
                transform.position = hedgehogInitPosition;
                DOTween.PlayAll();
            });
            StartCoroutine(Restart());
        }
    }

    IEnumerator Restart()
    {
        // 1.2 s is later than the 0.7 s fade, so the children are restored behind a black screen
        // before it fades back and gravity returns to 1.
        yield return new WaitForSeconds(1.2f);
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(3).gameObject.SetActive(false);
        blackBG.GetComponent<SpriteRenderer>().DOFade(0f, 0.2f);
        transform.GetComponent<Rigidbody2D>().gravityScale = 1f;
    }

    void Update()
    {
        // W and UpArrow are read while held, but canJump stays false from the jump until the next
        // landing, so holding does not jump again.
        if (Input.GetButtonDown("Jump") || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            if (canJump)
            {
                UpClick();
            }
        }

        if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (canClick)
            {
                DownClick();
            }
        }

        // Once the hedgehog drops to y = -4 or lower, jumping is blocked.
        if (transform.position.y <= -4f)
        {
            canJump = false;
        }
    }

    void UpClick()
    {
        canClick = false;
        // Tilts to rotationAngle around z over 0.2 s and replaces the velocity with a straight-up
        // speed of RangeVelocity.
        Vector3 eulerRotation = new Vector3
        (
            0f,
            0f,
            rotationAngle
        );
        transform.DORotate(eulerRotation, 0.2f).SetEase(Ease.OutCubic);

        canJump = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.up * RangeVelocity;
        transform.GetChild(0).GetComponent<Animator>().enabled = false;
    }

    void DownClick()
    {
        canJump = false;
        canClick = false;
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(false);
        StartCoroutine(ResetHedgehog());
    }

    IEnumerator ResetHedgehog()
    {
        // After 1 s the normal pose comes back only if no obstacle was hit in the meantime;
        // otherwise Restart restores the children.
        yield return new WaitForSeconds(1f);
        if (isOut)
        {
            canJump = true;
            canClick = true;
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void endGameGood()
    {
        // The winning end passes 1 to die, while losing all lives passes 0.
        die(1);
    }
}
