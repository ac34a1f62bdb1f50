using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Black screen cover on a uGUI Image for the menu screens. FadeIn shows the image and raises its
/// alpha to 1 over fadeTime seconds, starting from the alpha it has now.
/// </summary>
public class Fadeimagesprite : MonoBehaviour
{
    public float fadeTime = 1f;

    Image image
    {
        get
        {
            return GetComponent<Image>();
        }
    }

    public IEnumerator FadeIn()
    {
        image.enabled = true;
        Color color = image.color;
        float step = fadeTime > 0f ? 1f / fadeTime : float.MaxValue;
        // An already black cover finishes at once, so a second FadeIn after a scene load does
        // not flash.
        while (color.a < 1f)
        {
            color.a = Mathf.MoveTowards(color.a, 1f, step * Time.unscaledDeltaTime);
            image.color = color;
            yield return null;
            color = image.color;
        }
    }
}
