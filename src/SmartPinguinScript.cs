/*
 * Shapes the jump of the attached Rigidbody2D. Falling gets extra gravity, and rising without
 * jump, W or up held gets a smaller extra pull, so letting go early cuts the jump short.
 */
using UnityEngine;

public class SmartPinguinScript : MonoBehaviour {

    private Rigidbody2D rb;
    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    // Update is called once per frame

    void Update () {

        if (rb.velocity.y < 0)
            {
                // Adds gravity times (multiplier - 1) on top of normal gravity, so 2.5 gives about
                // 2.5 times the pull while falling.
                rb.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
            }
            else if (rb.velocity.y > 0 & (!Input.GetButton("Jump") && !Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.UpArrow)))
            {
                rb.velocity += Vector2.up * Physics2D.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
            }
           
    }
    
}
