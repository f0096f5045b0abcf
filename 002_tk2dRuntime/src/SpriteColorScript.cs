/*
 * Sets the sibling tk2dSprite's full color, or only its alpha while keeping the current RGB.
 */
using UnityEngine;

public class SpriteColorScript : MonoBehaviour
{
    public void SetColor(Color newColor)
    {
        tk2dSprite sprite = (tk2dSprite)GetComponent("tk2dSprite");

        sprite.color = newColor;
    }

    public void SetAlpha(float alpha)
    {
        tk2dSprite sprite = (tk2dSprite)GetComponent("tk2dSprite");
        // The color is copied out, changed and written back because Color is a struct.
        Color spriteColor = sprite.color;
        spriteColor.a = alpha;
        sprite.color = spriteColor;
    }
}
