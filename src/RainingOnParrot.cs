/*
 * Runs one level in which the player drops items around a parrot before a cloud rains on it.
 * Clicking an icon spawns the item matching its shown image, which follows the mouse while the
 * pointer is over the clickable background; a background click lets it fall under physics and
 * retires that icon. Once every icon is retired, the cloud crosses the scene dropping bullets, and
 * a bullet touching the parrot darkens it. When the crossing ends, CheckForWin raises DoSound and
 * RainingOnParrotLevelDone with the result.
 */
using SelbeRio.Events;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using SelbeRio.Visual;
using System;

public class RainingOnParrot : MonoBehaviour
{
    public GameObject clickableBG;
    public ClickableBGController clickableBGController;
    /// <summary>
    /// iconsToClick and iconControllers are parallel arrays: an icon's position in the first
    /// selects its controller in the second.
    /// </summary>
    public ObjectSequence[] iconsToClick;
    public IconController[] iconControllers;
    /// <summary>
    /// Indexed by an icon's current child index, so each image an icon shows maps to one item
    /// prefab.
    /// </summary>
    public GameObject[] itemPrefabs;
    public GameObject parrot;
    public SpriteRenderer parrotSpriteRenderer;
    public Transform cloudTransform;
    public GameObject bulletPrefab;
    public float cloudXToMoveTo = 10.0f;
    public float cloudMoveSpeed = 5.0f;
    public float bulletDropInterval = 0.3f;
    
    public bool isSnowBullet = false;

    public bool canClick = false;
    float cloudInitialXCoord;
    /// <summary>
    /// -1 means no icon has been used yet in this level.
    /// </summary>
    int lastUsedIconIndex = -1;
    GameObject currentItem;

    public event UnityAction<bool> RainingOnParrotLevelDone;
    public event UnityAction<int> DoSound;
    void Start()
    {
        
        foreach (ObjectSequence icon in iconsToClick)
            icon.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += IconClicked;
        clickableBG.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickableBGClicked;
        parrot.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += ParrotColliderEntered;
      
        cloudInitialXCoord = cloudTransform.position.x;
        ShuffleIcons();
        putQ();
    }

    /// <summary>
    /// Fisher–Yates shuffle of which child each icon shows, not of the icons themselves; with three
    /// icons it swaps slot 2 with a random slot 0–2, then slot 1 with slot 0 or 1.
    /// </summary>
    void ShuffleIcons()
    {
        if (iconsToClick.Length < 2)
            return;
        System.Random rng = new System.Random();
        int shuffleCount = iconsToClick.Length;
        while (shuffleCount > 1)
        {
            int randomIndex = rng.Next(shuffleCount);
            shuffleCount--;
            int tempIconIndex = iconsToClick[shuffleCount].CurrentChildIndex;
            iconsToClick[shuffleCount].setCurrentChildIndex(iconsToClick[randomIndex].CurrentChildIndex);
            iconsToClick[randomIndex].setCurrentChildIndex(tempIconIndex);
        }
    }

    void IconClicked(ObjectSequence target, MouseEventType type)
    {
        if (type != MouseEventType.CLICK || !canClick)
            return;

        int clickedIconIndex = Array.IndexOf(iconsToClick, target);

        if (iconControllers[clickedIconIndex].isDeactivated)
            return;

        if (!iconControllers[clickedIconIndex].canBeClicked)
            return;

        int itemsIndex = target.CurrentChildIndex;
        // Choosing another icon discards the item still held.
        if (currentItem != null)
            Destroy(currentItem);

        // The previously chosen icon becomes clickable and undimmed again, unless its item was
        // already dropped.
        if (lastUsedIconIndex > -1)
            if (!iconControllers[lastUsedIconIndex].isDeactivated)
            {
                iconControllers[lastUsedIconIndex].canBeClicked = true;
                iconControllers[lastUsedIconIndex].FadeIcon(false);
            }

        iconControllers[clickedIconIndex].canBeClicked = false;
        iconControllers[clickedIconIndex].FadeIcon(true);

        lastUsedIconIndex = clickedIconIndex;

        // The item appears at the icon and is parented to the level, so destroying the level
        // destroys it too.
        currentItem = Instantiate(itemPrefabs[itemsIndex], target.transform.position, Quaternion.identity);
        currentItem.transform.parent = this.transform;
    }

    bool AllItemsUsed()
    {
        bool isAllDeactivated = true;

        foreach (IconController iconController in iconControllers)
        {
            if (!iconController.isDeactivated)
            {
                isAllDeactivated = false;
                break;
            }
        }

        return isAllDeactivated;
    }

    void ClickableBGClicked(GameObject target, MouseEventType type)
    {
        // Drops count only while the pointer is over the background, the same condition under
        // which Update moves the item.
        if (type != MouseEventType.CLICK || !canClick || !clickableBGController.canItemMove)
            return;

        if (currentItem == null)
            return;


        // lastUsedIconIndex names the icon whose item is held, since IconClicked sets it each time
        // an item is spawned.
        iconControllers[lastUsedIconIndex].isDeactivated = true;
        // Turning off kinematic lets the item fall; clearing currentItem stops Update from moving
        // it.
        currentItem.GetComponent<Rigidbody2D>().isKinematic = false;
        currentItem = null;

        // After the last drop, input closes and the cloud starts one second later.
        if (AllItemsUsed())
        {
            canClick = false;
            Invoke("MoveCloud", 1.0f);
        }
    }

    void ParrotColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Only objects tagged bullet darken the parrot, through a half-second color tween.
        if (other.tag == "bullet")
            parrotSpriteRenderer.DOColor(Color.black, 0.5f).SetEase(Ease.Linear);
    }

    void putQ()
    {
        canClick = true;
    }

    void MoveCloud()
    {
        StartCoroutine(DropBullets(cloudMoveSpeed));

        // When the crossing ends, the cloud jumps back to its starting x with z set to 0, and then
        // the outcome is judged.
        cloudTransform.DOMoveX(cloudXToMoveTo, cloudMoveSpeed).SetEase(Ease.Linear).OnComplete(() =>
        {
            cloudTransform.position = new Vector3(cloudInitialXCoord, cloudTransform.position.y, 0.0f);
            CheckForWin();
        });
    }

    /// <summary>
    /// Drops one bullet per bulletDropInterval until dropTime is used up; with dropTime 5 and
    /// interval 0.3, sixteen drops leave about 0.2, so a seventeenth bullet falls before the loop
    /// stops.
    /// </summary>
    IEnumerator DropBullets(float dropTime)
    {
        while (dropTime > 0.0f)
        {
            GameObject bullet = Instantiate(bulletPrefab, cloudTransform.position, Quaternion.identity);
            bullet.transform.parent = this.transform;

            if (isSnowBullet)
            {
                // Snow bullets show child 1 of the bullet's ObjectSequence.
                bullet.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
            }

            dropTime -= bulletDropInterval;
            yield return new WaitForSeconds(bulletDropInterval);
        }
    }

    void CheckForWin()
    {
        // Winning needs the parrot still white, so untouched by bullets, and still above y -6.5;
        // either outcome reports a sound code and then the result.
        if (parrotSpriteRenderer.color == Color.white && parrot.transform.position.y > -6.5f)
        {
            Debug.Log("Good level end");

            if (DoSound != null)
                DoSound(1);

            if (RainingOnParrotLevelDone != null)
                RainingOnParrotLevelDone(true);
        }
        else
        {
            Debug.Log("Bad level end");

            if (DoSound != null)
                DoSound(0);

            if (RainingOnParrotLevelDone != null)
                RainingOnParrotLevelDone(false);
        }
    }

    void Update()
    {
        // Nothing moves without a held item; a held item tracks the mouse only while the pointer
        // is over the background and otherwise stays where it was left.
        if (currentItem == null)
        {
            return;
        }

        if (clickableBGController.canItemMove)
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // z is forced to 0 so the item stays on the scene's plane instead of at the depth the
            // conversion returns.
            mousePosition.z = 0.0f;
            currentItem.transform.position = mousePosition;
        }

    }
}
