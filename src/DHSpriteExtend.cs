/*
 * Fades the attached 2D Toolkit sprite's alpha in or out over a given time, as coroutines that
 * update the colour once per frame. The coroutines need the sprite reference that Start caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(tk2dSprite))]

public class DHSpriteExtend : MonoBehaviour
{
    tk2dSprite thisSprite;

    public DHSpriteExtend()
    {
    }

    void Start()
    {
        thisSprite = GetComponent<tk2dSprite>();
    }
    
    public IEnumerator FadeInFunction(float fadeInTime)
    {
        bool isFadeInDone = false;
        // This counts elapsed time rather than time remaining; alpha = elapsed / fadeInTime, e.g.
        // 0.5 s into a 2 s fade gives 0.25.
        float remainSeconds = 0;

        while (!isFadeInDone)
        {
            remainSeconds += Time.smoothDeltaTime;

            Color changeAlphaColor = thisSprite.color;
            changeAlphaColor.a = remainSeconds / fadeInTime;
            // Overshoot is clamped to 1 so the last frame is fully opaque and the loop ends.
            if (changeAlphaColor.a >= 1f)
            {
                changeAlphaColor.a = 1.0f;
                isFadeInDone = true;
            }
            thisSprite.color = changeAlphaColor;
            yield return null;
        }
    }

    public IEnumerator FadeOutFunction(float fadeOutTime)
    {

        bool isFadeOutDone = false;
        float remainSeconds = 0;


        while (!isFadeOutDone)
        {
            remainSeconds += Time.smoothDeltaTime;
            Color changeAlphaColor = thisSprite.color;
            // With fadeOutTime 2, after 1.5 s alpha is 1 − 0.75 = 0.25; it starts near 1
            // regardless of the current alpha.
            changeAlphaColor.a = 1.0f - remainSeconds / fadeOutTime;
            if (changeAlphaColor.a <= 0f)
            {
                changeAlphaColor.a = 0f;
                isFadeOutDone = true;
            }
            thisSprite.color = changeAlphaColor;
            yield return null;
        }

    }

  
 }
