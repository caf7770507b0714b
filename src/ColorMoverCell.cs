/*
 * Draws one grid cell as a stack of colour sprites, of which the one at colorIndex is visible.
 * Changing ColorIndex cross-fades from the old sprite to the new one on a later Update, and this
 * also runs in edit mode.
 */
using DG.Tweening;
using UnityEngine;

[ExecuteInEditMode]
public class ColorMoverCell : MonoBehaviour{
    public SpriteRenderer[] colors;
    public SpriteRenderer highlight;
    public bool transitioning;
    public float transitionDuration = 0.5f;

    public bool clickable = true;

    [SerializeField]
    private int colorIndex;
    private int oldColorIndex;

    public int ColorIndex {
        get {
            return colorIndex;
        }

        // Out-of-range values are silently ignored, leaving the current colour.
        set {
            if (value >= 0 && value < colors.Length)
            {
                colorIndex = value;
            }
        }
    }

    void Update()
    {
        // Change detection happens here rather than in the setter, so edits to the serialized
        // field in the inspector also trigger a fade.
        if (colorIndex != oldColorIndex)
        {
            if (colorIndex >=0 && colorIndex < colors.Length)
            {
                renderColor(oldColorIndex,colorIndex);
                oldColorIndex = colorIndex;
            }
            else
            {
                // An out-of-range index set through the serialized field is rolled back.
                colorIndex = oldColorIndex;
            }
          
        }
    }

    void renderColor(int from, int to)
    {
        transitioning = true;
        Color fadeOut = new Color(1, 1, 1, 0);
        Color fadeIn = new Color(1, 1, 1, 1);

        colors[to].color = fadeOut;
        colors[to].gameObject.SetActive(true);
        // transitioning stays true until the incoming sprite finishes fading in.
        colors[from].DOColor(fadeOut, transitionDuration).SetEase(Ease.Linear);
        colors[to].DOColor(fadeIn, transitionDuration).SetEase(Ease.Linear).OnComplete(delegate
        {
            transitioning = false;
        });
    }

    public void DisableColor()
    {
        // Clearing clickable takes the cell out of clicks, line checks and the active count; its
        // colorIndex is left as it was.
        clickable = false;

        Color fadeOut = new Color(1, 1, 1, 0);

        foreach (SpriteRenderer color in colors)
        {
            color.DOColor(fadeOut, transitionDuration).SetEase(Ease.Linear);
        }
    }
}
