using System;
using UnityEngine;
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Visual;
namespace UnityStandardAssets._2D
{
    /// <summary>
    /// Moves the platformer hedgehog and reports checkpoints, ground contact and spikes to the main
    /// script.
    /// </summary>
    public class PlatformerCharacter2D : MonoBehaviour
    {
        [SerializeField] private float m_MaxSpeed = 10f;                    // The fastest the player can travel in the x axis.
        [SerializeField] private float m_JumpForce = 400f;                  // Amount of force added when the player jumps.
        [Range(0, 1)] [SerializeField] private float m_CrouchSpeed = .36f;  // Amount of maxSpeed applied to crouching movement. 1 = 100%
        [SerializeField] private bool m_AirControl = false;                 // Whether or not a player can steer while jumping;
        [SerializeField] private LayerMask m_WhatIsGround;                  // A mask determining what is ground to the character

        private Transform thisTransform;
        public ParticleSystemCleaner goodEffectPrefab;
        public HedgehogPlatformer mainScript;

        const float k_GroundedRadius = .4f; // Radius of the overlap circle to determine if grounded
        const float k_CeilingRadius = .01f; // Radius of the overlap circle to determine if the player can stand up
        private Rigidbody2D m_Rigidbody2D;
        private bool m_Grounded = true;            // Whether or not the player is grounded.
        private bool m_FacingRight = true;  // For determining which way the player is currently facing.

        private void Awake()
        {
            thisTransform = transform;
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += OtherColliderEntered;
        }


        private void OtherColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
        {
            if (other.tag == "checkpoint")
            {
                Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity);
                // The collider is turned off so each checkpoint counts only once; half alpha marks
                // it as used.
                other.enabled = false;
                SpriteRenderer sr = other.gameObject.GetComponent<SpriteRenderer>();
                sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.5f);
                mainScript.ActivateNewCheckpoint();

            }
            else if (other.tag == "ground")
            {
                // Grounded comes only from entering a "ground" collider, not from an overlap test,
                // so landing on an untagged surface does not allow the next jump.
                if (!m_Grounded)
                {
                    m_Grounded = true;
                }
            }
            else if (other.tag == "spini")
            {
                mainScript.PlayerDie();
            }
        }

        public void Move(float move, bool crouch, bool jump)
        {
            if (!mainScript.canClick)
            {
                return;
            }
            {

                if (m_Grounded || m_AirControl)
                {

                    // Reduce the speed if crouching by the crouchSpeed multiplier
                    move = (crouch ? move * m_CrouchSpeed : move);


                    // With zero input, the horizontal velocity is kept, not reset, so the hedgehog
                    // coasts.
                    if (move != 0)
                    {
                        // Move the character
                        m_Rigidbody2D.velocity = new Vector2(move * m_MaxSpeed, m_Rigidbody2D.velocity.y);
                    }
                    // If the input is moving the player right and the player is facing left...
                    if (move > 0 && !m_FacingRight)
                    {
                        // ... flip the player.
                        Flip();
                    }
                        // Otherwise if the input is moving the player left and the player is facing right...
                    else if (move < 0 && m_FacingRight)
                    {
                        // ... flip the player.
                        Flip();
                    }
                }
                // If the player should jump...
                if (m_Grounded && jump)
                {
                    // Add a vertical force to the player.
                    m_Grounded = false;
                    m_Rigidbody2D.AddForce(new Vector2(0f, m_JumpForce));

                }
            }
        }


        /// <summary>
        /// Only the flag flips; the sprite itself is not mirrored here.
        /// </summary>
        private void Flip()
        {
            // Switch the way the player is labelled as facing.
            m_FacingRight = !m_FacingRight;
        }


        private void Update()
        {
            if (!mainScript.canClick)
            {
                return;
            }
            // Skipped once lives reach zero, so a fall after game over does not trigger another
            // death.
            if(mainScript.lifeHUD._currentLifes <= 0)
            {
                return;
            }
            // Falling below y = -7 counts as a death; canClick turns false in PlayerDie, so this
            // fires once per fall.
            if (thisTransform.position.y < -7)
            {
                mainScript.PlayerDie();
            }
        }
    }
}
