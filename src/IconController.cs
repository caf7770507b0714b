/*
 * Holds the per-icon flags that the level script reads and sets, and dims or restores the icon by
 * setting the alpha of the sequence's currently shown child sprite to 0.5 or 1 while keeping its
 * RGB.
 */
using SelbeRio.Events;
using SelbeRio.Visual;
using UnityEngine;

public class IconController : MonoBehaviour
{
    public ObjectSequence thisObjectSequence;
    public bool isDeactivated = false;
    public bool canBeClicked = true;

    public void FadeIcon(bool isFaded)
    {
        // Only the child currently selected in the ObjectSequence changes; the other children keep
        // their alpha.
        SpriteRenderer currentIconSpriteRenderer = thisObjectSequence.CurrentChild.GetComponent<SpriteRenderer>();

        if (isFaded)
            currentIconSpriteRenderer.color = new Color(currentIconSpriteRenderer.color.r,
                currentIconSpriteRenderer.color.g, currentIconSpriteRenderer.color.b, 0.5f);
        else
            currentIconSpriteRenderer.color = new Color(currentIconSpriteRenderer.color.r,
                currentIconSpriteRenderer.color.g, currentIconSpriteRenderer.color.b, 1.0f);
    }
}
