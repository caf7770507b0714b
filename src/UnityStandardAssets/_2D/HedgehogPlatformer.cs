/*
 * Coordinates a platformer level by tracking the reached checkpoint, handling the hedgehog's death
 * and revival, and signalling the end of the game. canClick is the shared gate that
 * Platformer2DUserControl and PlatformerCharacter2D read; it is false during the death flight and
 * after the final checkpoint. PlayerDie swaps the hedgehog for an angel copy and takes a life,
 * then either calls die(0) or flies the angel up and revives the hedgehog at the current
 * checkpoint.
 */
using UnityEngine;
using DG.Tweening;
using SelbeRio.Sound;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Interface;
using UnityStandardAssets._2D;
using UnityStandardAssets.CrossPlatformInput;
public class HedgehogPlatformer : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip badFX;
    public ParticleSystemCleaner goodEffectPrefab;
    public GameObject hedgehog;
    public GameObject angelHedgehog;
    public Transform[] checkpoints;
    public float angelHedgehogFlySpeed = 3;
    [HideInInspector]
    public SoundManager sManager;
    [HideInInspector]
    public SoundClip badFXClip;
    public bool canClick;

    /// <summary>
    /// Starts at 0, so a death before any checkpoint revives at checkpoints[0].
    /// </summary>
    int checkpointIndex;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        badFXClip = sManager.addSound(badFX, "SFX");
        putQ();
    }

    void putQ()
    {
        canClick = true;
    }

    public void PlayerDie()
    {
        canClick = false;
        hedgehog.SetActive(false);
        angelHedgehog.transform.position = hedgehog.transform.position;
        angelHedgehog.SetActive(true);
        sManager.Play(badFXClip);
        //player lose a life and game over
        if (lifeHUD.decreaseLifes() <= 0)
        {
            Debug.Log("END GAME BAD");
            die(0);
        }
        else
        {
            // The angel rises to y = 8 over angelHedgehogFlySpeed seconds; revival waits for
            // OnComplete, so input stays closed until then.
            angelHedgehog.transform.DOMoveY(8, angelHedgehogFlySpeed).SetEase(Ease.OutCubic).OnComplete(ReviveHedgehog);
        }
    }

    public void ReviveHedgehog()
    {
        angelHedgehog.SetActive(false);
        hedgehog.transform.position = checkpoints[checkpointIndex].position;
        hedgehog.SetActive(true);
        canClick = true;
    }

    public void ActivateNewCheckpoint()
    {
        checkpointIndex++;
        // Clamps the index: with 3 checkpoints, going from 2 to 3 is set back to 2.
        if (checkpointIndex >= checkpoints.Length)
        {
            checkpointIndex = checkpoints.Length - 1;
        }

        // A checkpoint whose name contains "last" ends the level; die(1) runs only after the
        // spawned effect reports it is done.
        if(checkpoints[checkpointIndex].name.Contains("last"))
        {
            canClick = false;
            Instantiate(goodEffectPrefab, checkpoints[checkpoints.Length - 1].position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
        }
    }

    void GoodEffectDone(SelbeRio.Events.ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die(1);
    }
}

namespace UnityStandardAssets._2D
{
    [RequireComponent(typeof(PlatformerCharacter2D))]
    public class Platformer2DUserControl : MonoBehaviour
    {
        public HedgehogPlatformer mainScript;
        private PlatformerCharacter2D m_Character;
        /// <summary>
        /// Holds a jump press seen in Update until a FixedUpdate passes it to Move and clears it.
        /// </summary>
        private bool m_Jump;


        private void Awake()
        {
            m_Character = GetComponent<PlatformerCharacter2D>();
        }


        private void Update()
        {
            if (!m_Jump)
            {
                // Read the jump input in Update so button presses aren't missed.
                m_Jump = CrossPlatformInputManager.GetButtonDown("Jump");
                if (!m_Jump)
                {
                    m_Jump = Input.GetKeyDown(KeyCode.UpArrow);
                }
            }
        }


        private void FixedUpdate()
        {
            // Returns before reading input or clearing m_Jump.
            if(!mainScript.canClick)
            {
                return;
            }

            // Read the inputs.
            bool crouch = Input.GetKey(KeyCode.LeftControl);
            // The horizontal axis value is passed on, and Move multiplies it by the maximum speed.
            float h = CrossPlatformInputManager.GetAxis("Horizontal");
            // Pass all parameters to the character control script.
            m_Character.Move(h, crouch, m_Jump);
            m_Jump = false;
        }
    }
}
