/*
 * Adds extra gravity each frame: fallMultiplier - 1 times while falling (1.5 with the default),
 * and lowJumpMultiplier - 1 times while rising without Jump held. Releasing Jump early therefore
 * shortens the hop.
 */
using UnityEngine;

public class PinguJump : MonoBehaviour {

    private Rigidbody2D rb;
    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;


	// Use this for initialization
	void Awake () {
        rb =gameObject.GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {

        if (rb.velocity.y < 0)
        {
            rb.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
        }
        else if (rb.velocity.y >0 & !Input.GetButton("Jump"))
        {
            rb.velocity += Vector2.up * Physics2D.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
        }

    }
}
