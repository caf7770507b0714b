/*
 * Drives the penguin. Jump launches it upward at a fixed speed and tilts its limbs, A/D or the
 * arrow keys walk it and flip its sprites, and impulses push it back inside x from -9 to 9.
 * Collision callbacks reset jumping on ice, fill a progress bar for each fish eaten, end the game
 * well at the finishing ice or on a full bar, and cost a life on walrus contact. canClick ties
 * these together: a jump clears it, and only touching ice sets it again.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SelbeRio.Visual;
using SelbeRio.Sound;
using SelbeRio.Interface;
using SelbeRio.Events;

public class PinguControll : MainGameScript {
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public float thrust;

    public ParticleSystemCleaner fishEffect;
    public GameObject pinguDeathEffect;
    public GameObject progressBar;
    public GameObject[] fishes;
    public GameObject[] pinguBody;

    Animator getPiciorAnim;
    Animator getArmAnim;
    bool canClick=true;
    bool leftClick=true;
    bool rightClick=true;

    [Range(1, 30)]
    public float RangeVelocity;
    public float MoveSpeed;
    float barScale;
    float scaleValue;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    // Use this for initialization
    void Start () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Each fish adds this share of the bar. With 4 fishes the share is 0.25, and the fourth
        // fish brings barScale, which starts at 0, to 1.
        scaleValue = 1f / fishes.Length;

        getArmAnim = pinguBody[1].GetComponent<Animator>();
        getPiciorAnim = pinguBody[2].GetComponent<Animator>();
		
		gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += OnIceCollision;
    }

	
	void OnIceCollision (ColliderEventSystem eventTarget, Collider2D other) {

        // The checks below are separate ifs, so a name such as finishIce also matches ice and runs
        // that branch first.
        if (other.name.Contains("ice"))
        {
            canClick = true;
            pinguBody[0].SetActive(false);
            pinguBody[4].SetActive(true);
            rightClick = true;
            leftClick = true;
            // A zero-length DORotate snaps the limbs straight again.
            pinguBody[3].transform.DORotate(Vector3.zero, 0, RotateMode.Fast).SetEase(Ease.Linear);
            pinguBody[2].transform.DORotate(Vector3.zero, 0, RotateMode.Fast).SetEase(Ease.Linear);
        }

        if (other.name.Contains("finishIce"))
        {
            Debug.Log("END GAME GOOD");
            canClick = false;
            gameObject.SetActive(false);
            die(1);
            return;
        }

        if (other.name.Contains("pesti"))
        {
            barScale = barScale + scaleValue;
            // The win test runs after the bar tween ends and uses barScale as it is at that
            // moment.
            progressBar.transform.DOScaleY(barScale, 0.5f).SetEase(Ease.Linear).OnComplete(()=> {
                if (barScale >= 1)
                {
                    Debug.Log("END GAME GOOD");
                    canClick = false;
                    gameObject.SetActive(false);
                    die(1);
                }
                });

            // Destroy takes effect at the end of the frame, so other's position can still be read
            // for the effect.
            Destroy(other.gameObject);
            sManager.Play(goodFXClip);
            Instantiate(fishEffect, other.gameObject.transform.position, Quaternion.identity);

        }

        if (other.name.Contains("morsa") )
        {
            Debug.Log("Bad");
            sManager.Play(badFXClip);

            // On the last life the method returns before the walrus is removed.
            if (lifeHUD.decreaseLifes() <= 0)
            {
                canClick = false;
                StopAllCoroutines();
                Debug.Log("END GAME BAD");
                
                die(0);
                return;
            }
                Destroy(other.gameObject);
                Instantiate(pinguDeathEffect, transform.position, Quaternion.identity);
            
        }
    }
	
	// Update is called once per frame
	void Update () {

        // pinguBody[0] and [4] swap for the jump pose and the animation stops. The box collider
        // stays off for one second, until TurnOnCollider turns it back on.
        if (Input.GetButtonDown("Jump")&& canClick)
        {
                pinguBody[0].SetActive(true);
                pinguBody[4].SetActive(false);
                canClick = false;
                getArmAnim.enabled = false;
                getPiciorAnim.enabled = false;
                GetComponent<BoxCollider2D>().enabled = false;
                StartCoroutine(TurnOnCollider());
                // Part 3's flipX gives the facing, and the limb tilts are mirrored to match it.
                // The launch itself is the same either way.
                if (pinguBody[3].GetComponent<SpriteRenderer>().flipX)
                {
                    Vector3 right = new Vector3(0, 0, 50);
                    Vector3 left = new Vector3(0, 0, -30);
                    pinguBody[2].transform.DORotate(left, 0, RotateMode.Fast).SetEase(Ease.Linear);
                    pinguBody[3].transform.DORotate(right, 0, RotateMode.Fast).SetEase(Ease.Linear);
                    GetComponent<Rigidbody2D>().velocity = Vector2.up * RangeVelocity;
                }
                else
                {
                    Vector3 right = new Vector3(0, 0, -50);
                    Vector3 left = new Vector3(0, 0, 30);
                    pinguBody[2].transform.DORotate(left, 0, RotateMode.Fast).SetEase(Ease.Linear);
                    pinguBody[3].transform.DORotate(right, 0, RotateMode.Fast).SetEase(Ease.Linear);
                    GetComponent<Rigidbody2D>().velocity = Vector2.up * RangeVelocity;
                }
        }

        if ((Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) && leftClick)
        {
            getArmAnim.enabled = true;
            getPiciorAnim.enabled = true;
            transform.Translate(new Vector3(-MoveSpeed * Time.deltaTime, 0, 0));
            

            // Every body part is flipped, so whichever of parts 0 and 4 is active faces the
            // walking direction.
            for (int i = 0; i < pinguBody.Length; i++)
            {
                pinguBody[i].GetComponent<SpriteRenderer>().flipX = false;
            }

        }
        else if ((Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) && rightClick)
        {
            getArmAnim.enabled = true;
            getPiciorAnim.enabled = true;
            transform.Translate(new Vector3(MoveSpeed * Time.deltaTime, 0, 0));

            for (int i = 0; i < pinguBody.Length; i++)
            {
                pinguBody[i].GetComponent<SpriteRenderer>().flipX = true;
                
            }
        }
        else
        {
            getArmAnim.enabled = false;
            getPiciorAnim.enabled = false;
        }

        // Past either edge, an impulse of one unit is added every frame until the penguin is back
        // inside.
        if (transform.position.x <= -9f)
        {
            GetComponent<Rigidbody2D>().AddForce(Vector2.right, ForceMode2D.Impulse);
        }

        if (transform.position.x >= 9f)
        {
            GetComponent<Rigidbody2D>().AddForce(Vector2.left, ForceMode2D.Impulse);
        }
    }
    IEnumerator TurnOnCollider()
    {
        yield return new WaitForSeconds(1);
        this.transform.GetComponent<BoxCollider2D>().enabled = true;
    }
}
