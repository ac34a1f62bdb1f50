using System.Collections;
using UnityEngine;

/// <summary>
/// Black screen cover on an NGUI UI2DSprite. FadeIn raises its alpha to 1 and FadeOut lowers it
/// to 0, each over fadeTime seconds, starting from whatever alpha the sprite has now.
/// </summary>
public class FadeSprite : MonoBehaviour
{
    public float fadeTime = 1f;

    UI2DSprite sprite
    {
        get
        {
            return GetComponent<UI2DSprite>();
        }
    }

    bool fadingIn;

    public IEnumerator FadeIn()
    {
        fadingIn = true;
        yield return StartCoroutine(FadeTo(1f));
        fadingIn = false;
    }

    /// <summary>A fade out asked for during a fade in starts once the screen is black.</summary>
    public IEnumerator FadeOut()
    {
        while (fadingIn)
        {
            yield return null;
        }
        yield return StartCoroutine(FadeTo(0f));
    }

    IEnumerator FadeTo(float target)
    {
        // A sprite already at the target finishes at once, so a repeated fade does not flash.
        Color color = sprite.color;
        float step = fadeTime > 0f ? 1f / fadeTime : float.MaxValue;
        while (!Mathf.Approximately(color.a, target))
        {
            // Unscaled, so the fade still runs while the game is stopped with Time.timeScale 0.
            color.a = Mathf.MoveTowards(color.a, target, step * Time.unscaledDeltaTime);
            sprite.color = color;
            yield return null;
            color = sprite.color;
        }
        color.a = target;
        sprite.color = color;
    }
}
