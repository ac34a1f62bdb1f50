// Replacement for NGUI's tweens (UITweener, TweenAlpha, TweenColor) and TypewriterEffect. They run in their Update,
// on unscaled frame time by default (ignoreTimeScale), and execute onFinished in a later frame's Update.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>Seconds for a full run from 0 to 1 (or back).</summary>
    public float duration = 1f;
    /// <summary>Seconds waited each time a run starts.</summary>
    public float delay;
    /// <summary>Run on Time.unscaledDeltaTime rather than Time.deltaTime.</summary>
    public bool ignoreTimeScale = true;
    /// <summary>Executed in the Update where a run reaches its end; the tween is disabled just before.</summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    int mDirection = 1;
    bool mStarted;
    float mDelayLeft;
    int mStartFrame = -1;

    /// <summary>Plays the other way: a running tween turns round; one not running (or enabled but not yet
    /// updated) plays back toward 0 if it is past 0, else forward toward 1.</summary>
    public void Toggle()
    {
        if (enabled && mStarted)
        {
            mDirection = -mDirection;
        }
        else
        {
            mDirection = mFactor > 0f ? -1 : 1;
        }
        mStarted = false;
        mStartFrame = Time.frameCount;
        enabled = true;
    }

    void Update()
    {
        // A run never advances in the frame it was started in.
        if (mStartFrame == Time.frameCount)
        {
            return;
        }
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f)
            {
                return;
            }
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }
        float step = duration > 0f ? dt / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + step * mDirection);
        if (mFactor > 0.9999f || mFactor < 0.0001f)
        {
            // Float steps that land within rounding of an end count as reaching it.
            mFactor = mFactor > 0.5f ? 1f : 0f;
        }
        OnUpdate(mFactor);
        if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f))
        {
            mStarted = false;
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// <summary>Applies the tween at factor 0..1.</summary>
    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 0f;
    public float to = 1f;

    float mValue;

    /// <summary>The alpha; written to the UIRect (widget or panel) on this object when there is one.</summary>
    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : mValue;
        }
        set
        {
            mValue = value;
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    Color mValue = Color.white;

    /// <summary>The colour; written to the UIWidget on this object when there is one.</summary>
    public Color value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            return w != null ? w.color : mValue;
        }
        set
        {
            mValue = value;
            UIWidget w = GetComponent<UIWidget>();
            if (w != null)
            {
                w.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Color.Lerp(from, to, factor);
    }
}

/// <summary>Types the UILabel on its object: from a (re)start the label's text is taken as the full text, the label
/// shows the first charsPerSecond * elapsed characters, and onFinished is executed in the Update that shows the
/// last one. It restarts when enabled and on ResetToBeginning.</summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    string mFullText = "";
    int mOffset;
    float mElapsed;
    bool mActive;
    bool mReset = true;
    int mStartFrame = -1;

    void OnEnable()
    {
        mReset = true;
    }

    /// <summary>Starts typing the label's current text from the first character.</summary>
    public void ResetToBeginning()
    {
        Begin();
        mStartFrame = Time.frameCount;
    }

    /// <summary>If typing, shows the whole text at once and executes onFinished now.</summary>
    public void Finish()
    {
        if (mReset)
        {
            Begin();
        }
        if (!mActive)
        {
            return;
        }
        mOffset = mFullText.Length;
        mActive = false;
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            label.text = mFullText;
        }
        EventDelegate.Execute(onFinished);
    }

    void Begin()
    {
        mReset = false;
        UILabel label = GetComponent<UILabel>();
        mFullText = label != null ? label.text : "";
        mOffset = 0;
        mElapsed = 0f;
        mActive = true;
        if (label != null)
        {
            label.text = "";
        }
    }

    void Update()
    {
        if (mReset)
        {
            Begin();
            return;
        }
        if (!mActive || mStartFrame == Time.frameCount)
        {
            return;
        }
        mElapsed += Time.unscaledDeltaTime;
        int shown = charsPerSecond > 0 ? (int)(mElapsed * charsPerSecond) : mFullText.Length;
        mOffset = Mathf.Min(mFullText.Length, Mathf.Max(mOffset, shown));
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            label.text = mFullText.Substring(0, mOffset);
        }
        if (mOffset >= mFullText.Length)
        {
            mActive = false;
            EventDelegate.Execute(onFinished);
        }
    }
}
