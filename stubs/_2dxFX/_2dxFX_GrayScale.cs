// Stand-in of the 2DxFX grey-scale effect (a third-party Unity asset): greys the sprite while enabled.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour
{
    Color original;

    void OnEnable()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite == null)
            return;
        original = sprite.color;
        float grey = 0.299f * original.r + 0.587f * original.g + 0.114f * original.b;
        sprite.color = new Color(grey, grey, grey, original.a);
    }

    void OnDisable()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null)
            sprite.color = original;
    }
}
