/*
 * Fades one colour towards a target colour over time, on a SpriteRenderer, a Tilemap or a UI
 * Image. Flags choose which one: the sprite flag wins over the tilemap flag, and the Image is used
 * when neither is set. Each call starts a coroutine that blends from the current colour to the
 * target and takes about 1 / lerpSpeed seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;

public class LerpToTargetColor : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer spriteRen;
    [SerializeField]
    Tilemap tileMap;
    [SerializeField]
    Image image;
    [SerializeField]
    Color targetColor;
    [SerializeField]
    bool lerpsTileMapColor;
    [SerializeField]
    bool lerpsSpriteRendererColor;
    [SerializeField]
    bool lerpsImageColor;
    [SerializeField]
    float lerpSpeed;

    public LerpToTargetColor()
    {
        targetColor = Color.white;
        lerpSpeed = 1f;
    }

    public void LerpToTarget()
    {
        // Only the SpriteRenderer is looked up when it is missing; the Tilemap and Image have to
        // be assigned in the Inspector.
        if (lerpsSpriteRendererColor)
        {
            if (!spriteRen)
            {
                spriteRen = GetComponent<SpriteRenderer>();
            }
        }

        // A call made while a fade is running starts a second coroutine, and both then write the
        // colour every frame.
        StartCoroutine(LerpCo());
    }

    public void LerpToTargetWithAlpha(float value)
    {
        SetTargetAlpha(value);
        if (lerpsSpriteRendererColor)
        {
            if (!spriteRen)
            {
                spriteRen = GetComponent<SpriteRenderer>();
            }
        }

        StartCoroutine(LerpCo());
    }

    public void SetTargetAlpha(float value)
    {
        // Keeps the RGB values and replaces only the alpha of the stored target, so the new alpha
        // also applies to later fades.
        targetColor = new Color(targetColor.r, targetColor.g, targetColor.b, value);
    }

    IEnumerator LerpCo()
    {
        if (lerpsSpriteRendererColor)
        {
            // The start colour is read once, so each frame blends from the same starting colour
            // rather than from the previous frame's colour.
            Color startColor = spriteRen.color;
            float i = 0f;
            while (i < 1)
            {
                // For example, with lerpSpeed 2 at 60 fps, i grows by about 0.033 per frame and
                // passes 1 after about 30 frames. Color.Lerp clamps t, so the last frame lands
                // exactly on the target.
                i += (Time.deltaTime * lerpSpeed);
                spriteRen.color = Color.Lerp(startColor, targetColor, i);
                yield return null;
            }
        }
        else if (lerpsTileMapColor)
        {
            Color startColor = tileMap.color;
            float i = 0f;
            while (i < 1)
            {
                i += (Time.deltaTime * lerpSpeed);
                tileMap.color = Color.Lerp(startColor, targetColor, i);
                yield return null;
            }
        }
        else
        {
            // This Image branch runs whenever neither earlier flag is set, even when
            // lerpsImageColor is false.
            Color startColor = image.color;
            float i = 0f;
            while (i < 1)
            {
                i += (Time.deltaTime * lerpSpeed);
                image.color = Color.Lerp(startColor, targetColor, i);
                yield return null;
            }
        }
    }
}
