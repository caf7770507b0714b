/*
 * Sets a public flag while the mouse pointer is over this object's collider and clears it when the
 * pointer leaves.
 */
using UnityEngine;

public class ClickableBGController : MonoBehaviour
{
    public bool canItemMove;

    void OnMouseEnter()
    {
        canItemMove = true;
    }

    void OnMouseExit()
    {
        canItemMove = false;
    }
}
