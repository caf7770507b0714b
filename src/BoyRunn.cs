/*
 * Runs a side-scrolling runner. Update moves the character along x at speed, in the direction its
 * two flags select. Each click on one of the two buttons shows the other button and sets global 2D
 * gravity to gravityUpIndex or gravityDownIndex, which flips the character upright or upside down.
 * Triggers whose names contain "checkpoint", "maze" or "End" advance the checkpoint, reverse the
 * direction, or finish with die(1). Touching a "route"-tagged collider costs a life and, 1.5 s
 * later, RevivePoints puts the character back at checkPoints[pointIndex]; when no lives remain,
 * die(0) is called.
 */
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;

public class BoyRunn : MainGameScript{
    public AudioClip badFX;
    public LifeHUD lifeHud;
    public AudioClip clickFX;

    public float speed;
    public GameObject[] buttons;
    public ParticleSystemCleaner bzzEffect;
    public float gravityUpIndex;
    public float gravityDownIndex;

    private bool moveLeft;
    private bool moveRight;
    public GameObject[] checkPoints;
    /// <summary>
    /// Starts at -1 so the first checkpoint trigger raises it to 0, the first element of
    /// checkPoints, which RevivePoints and TheBoyIsOnRoute index with it.
    /// </summary>
    public int pointIndex = -1;
    private int buttonIndex;

    private bool canClick = true;
    /// <summary>
    /// Rotation recorded at the last checkpoint and restored when the character revives there.
    /// </summary>
    private Quaternion reviveRotation;

    //Sounds
    SoundManager sManager;

    SoundClip badFXClip;
    SoundClip clickFXClip;

    void Start()
    {
        /* INTERNAL */
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        // The run always starts moving right.
        moveRight = true;
        foreach (GameObject item in buttons)
        {
            // All buttons share one handler, which finds the clicked button's position in the
            // array.
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += ChangeBoyPosition;
        }

        // Solid collisions go to TheBoyIsOnRoute and trigger entries go to ReviveBoy, both through
        // one ColliderEventSystem on this object.
        this.transform.gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += TheBoyIsOnRoute;
        this.transform.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ReviveBoy;

    }

    private void ReviveBoy(ColliderEventSystem eventTarget, Collider2D other)
    {
        // The three name checks are separate ifs, so one trigger whose name contains several
        // keywords runs each matching branch.
        if (other.name.Contains("checkpoint"))
        {
            canClick = true;
            pointIndex++;
            ResetButtons();
            // Copies the current Euler angles so RevivePoints can restore this exact orientation.
            reviveRotation = Quaternion.Euler(this.transform.eulerAngles.x, this.transform.eulerAngles.y, this.transform.eulerAngles.z);

        }

        if (other.name.Contains("maze"))
        {
            // The character's side of x = 0 picks the new direction: on the right half it turns to
            // move left, otherwise it moves right.
            if (transform.position.x > 0)
            {
                // Clicks stay blocked until the next checkpoint trigger sets canClick back to
                // true.
                canClick = false;
                buttons[1].SetActive(true);
                buttons[0].SetActive(false);

                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
                }
                // Gravity and rotation are reset to the upright state whichever way gravity was
                // flipped before the maze.
                Physics2D.gravity = new Vector2(0, gravityUpIndex);
                this.transform.rotation = Quaternion.identity;
                this.transform.GetComponent<SpriteRenderer>().flipX = true;
                moveRight = false;
                moveLeft = true;
            }
            else
            {
                buttons[0].SetActive(true);
                buttons[1].SetActive(false);
                canClick = false;
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = false;
                }
                Physics2D.gravity = new Vector2(0, gravityUpIndex);
                this.transform.rotation = Quaternion.identity;
                this.transform.GetComponent<SpriteRenderer>().flipX = false;
                moveRight = true;
                moveLeft = false;
            }

        }

        if (other.name.Contains("End"))
        {
            Debug.Log("END GAME GOOD");
            canClick = false;
            // The 1 s fade stops movement only when it completes, but die(1) on the following line
            // runs straight away.
            this.transform.GetComponent<SpriteRenderer>().DOFade(0.0f, 1f).SetEase(Ease.Linear).OnComplete(delegate
            {
                speed = 0f;
            });

            die(1);
        }

    }

    private IEnumerator RevivePoints()
    {
        // Gives the fade-out started in TheBoyIsOnRoute time to finish before the character
        // reappears.
        yield return new WaitForSeconds(1.5f);
        ResetButtons();
        this.GetComponent<SpriteRenderer>().DOFade(1.0f, 0.5f);
        canClick = true;
        // Movement resumes at a speed of 4, set here directly.
        speed = 4f;
        Physics2D.gravity = new Vector2(0, gravityUpIndex);
        // Places the character on the checkpoint it last passed, upright with normal gravity.
        this.transform.position = checkPoints[pointIndex].transform.position;
        this.transform.rotation = reviveRotation;
        GetComponent<Animator>().enabled = true;
    }

    private void ResetButtons()
    {
        // Even checkpoint indices 0, 2 and 4 show the button icons unflipped and all others show
        // them flipped. Both branches hide button 0 and show button 1.
        if (pointIndex == 0 || pointIndex == 2 || pointIndex == 4)
        {
            buttons[0].SetActive(false);
            buttons[1].SetActive(true);

            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = false;
            }
        }
        else
        {
            buttons[1].SetActive(true);
            buttons[0].SetActive(false);

            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
            }
        }

    }
    private void TheBoyIsOnRoute(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "route")
        {
            sManager.Play(badFXClip);

            Instantiate(bzzEffect, this.transform.position, Quaternion.identity);
            this.transform.GetComponent<SpriteRenderer>().DOFade(0.0f, 0.5f);
            // Disables the current checkpoint's collider so the trigger does not fire again when
            // RevivePoints drops the character onto it, which would otherwise raise pointIndex a
            // second time.
            checkPoints[pointIndex].GetComponent<BoxCollider2D>().enabled = false;
            canClick = false;
            speed = 0f;          
            // The revive coroutine is already running when the life check below calls die(0).
            StartCoroutine(RevivePoints());

            GetComponent<Animator>().enabled = false;

            // Ends the game once the life count returned after the decrease is zero or less.
            if (lifeHud.decreaseLifes()<=0)
            {
                Debug.Log("END GAME BAD");
                die(0);
            }

        }
    }   
    
    private void ChangeBoyPosition(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {

            sManager.Play(clickFXClip);

            // Index 0 flips gravity up. Any other result, including -1 for a target not in the
            // array, takes the gravity-down branch.
            buttonIndex = System.Array.IndexOf(buttons, target);
            if (buttonIndex == 0)
            {
                buttons[0].SetActive(false);
                buttons[1].SetActive(true);
                Physics2D.gravity = new Vector2(0, gravityUpIndex);
                this.transform.rotation = Quaternion.identity;
            }
            else
            {
                buttons[1].SetActive(false);
                buttons[0].SetActive(true);
                Physics2D.gravity = new Vector2(0, gravityDownIndex);
                // A half turn about x renders the sprite upside down while gravity pulls the other
                // way.
                this.transform.rotation = Quaternion.Euler(-180, 0, 0);
            }
        }
    }

    void Update()
    {
        // The two flags are checked separately; ReviveBoy always sets them to opposite values.
        if (moveRight == true)
        {
            transform.Translate(Vector3.right * speed * Time.deltaTime);
        }
        if (moveLeft == true)
        {
            transform.Translate(-Vector3.right * speed * Time.deltaTime);
        }
    }

}
