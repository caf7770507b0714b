/*
 * Drives the dolphin that jumps through the moving circle. canClick gates every jump:
 * CircleMainScript sets it for each pass, Update clears it once the circle's x reaches -3, and a
 * jump clears it until the dolphin has returned. A jump is accepted only while the circle's x is
 * at most 4, so the usable window is between x 4 and -3.
 */
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Logging;
using SelbeRio.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelfinJumpingScript : MonoBehaviour
{

    public Transform JumpPosition;
    public float JumpPower;
    public GameObject circle;
    public float Duration;

    Vector3 DelfinInstancePosition;
    Vector3 DelfinStartPosition;
    public bool canClick;

    void Start()
    {
        // Point 6 units left of the start, where the dolphin reappears after a jump before sliding
        // back.
        DelfinInstancePosition = new Vector3(transform.position.x - 6, transform.position.y, transform.position.z);
        DelfinStartPosition = transform.position;
        transform.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += CircleDelfinEntered;
    }

    private void CircleDelfinEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // On touching the circle, the dolphin tilts to -90 degrees over one second. 0.6 seconds
        // later it switches back to its first child's look.
        if (other.name.Contains("Circle"))
        {
            transform.DORotate(new Vector3(0, 0, -90), 1).SetEase(Ease.Linear);
            StartCoroutine(DoDelfinAnimation());
        }
    }

    IEnumerator DoDelfinAnimation()
    {
        yield return new WaitForSeconds(0.6f);
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(false);
    }

    void Update()
    {
        if (circle.transform.position.x <= -3)
        {
            canClick = false;

        }

        // The Jump input works like clicking the circle and passes the same checks.
        if (Input.GetButtonDown("Jump"))
        {
            JumpDolphin();
        }
    }

    public void JumpDolphin()
    {
        if (!canClick)
        {
            return;
        }
        if (circle.transform.position.x <= 4)
        {
            // Clearing canClick first blocks repeated jumps until the return slide has finished.
            canClick = false;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            // After the jump, rotation is reset and the dolphin is placed at
            // DelfinInstancePosition. It then slides back to its start after a 0.5 second delay,
            // and only then are jumps allowed again.
            transform.DOJump(JumpPosition.position, JumpPower, 0, Duration).SetEase(Ease.Linear).OnComplete(() =>
            {
                transform.rotation = Quaternion.identity;
                transform.position = DelfinInstancePosition;
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(1).gameObject.SetActive(false);
                transform.DOMove(DelfinStartPosition, 1).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(() =>
                {
                    canClick = true;
                });
            });
        }
    }
}
