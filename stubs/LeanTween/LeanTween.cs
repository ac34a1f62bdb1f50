// Replacement for the LeanTween tweening library: tweens of position, scale and Z rotation, advanced each
// frame by a hidden driver component on a "~LeanTween" GameObject that survives scene loads.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeInBounce,
    easeOutBounce
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();
    static GameObject host;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Move, to, time));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocal, to, time));
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(0f, to, 0f), time));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Scale, to, time));
    }

    /// <summary>Turns localEulerAngles.z to the given angle (degrees) the short way round.</summary>
    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.RotateZ, new Vector3(0f, 0f, to), time));
    }

    /// <summary>Stops every running tween where it is.</summary>
    public static void cancelAll()
    {
        tweens.Clear();
    }

    static LTDescr Add(LTDescr tween)
    {
        if (host == null)
        {
            // First use, or the driver was destroyed (e.g. by EngineLoop.Reset): tweens of the old world are dropped.
            tweens.Clear();
            host = new GameObject("~LeanTween");
            host.AddComponent<LeanTweenDriver>();
            Object.DontDestroyOnLoad(host);
        }

        tweens.Add(tween);
        return tween;
    }

    internal static void Step()
    {
        var running = tweens.ToArray();
        foreach (var tween in running)
        {
            if (!tween.Advance())
            {
                tweens.Remove(tween);
            }
        }
    }
}

/// <summary>Drives LeanTween's tweens once per frame.</summary>
internal class LeanTweenDriver : MonoBehaviour
{
    void Update()
    {
        LeanTween.Step();
    }
}

/// <summary>One tween; its setters return itself for chaining.</summary>
public class LTDescr
{
    internal enum Kind { Move, MoveLocal, MoveLocalX, MoveLocalY, Scale, RotateZ }

    readonly GameObject target;
    readonly Kind kind;
    readonly float time;
    Vector3 from;
    Vector3 to;
    float delay;
    float passed;
    bool started;
    bool hasFrom;
    bool forward = true;
    bool pingPong;
    int loopsLeft;
    bool useEstimatedTime;
    LeanTweenType ease = LeanTweenType.linear;

    internal LTDescr(GameObject target, Kind kind, Vector3 to, float time)
    {
        this.target = target;
        this.kind = kind;
        this.to = to;
        this.time = time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>Goes to the target and back, forever.</summary>
    public LTDescr setLoopPingPong()
    {
        return setLoopPingPong(0);
    }

    /// <summary>Goes to the target and back the given number of times (0 or less: forever).</summary>
    public LTDescr setLoopPingPong(int loops)
    {
        pingPong = true;
        loopsLeft = loops > 0 ? loops : -1;
        return this;
    }

    public LTDescr setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    /// <summary>Start value of a single-value tween (instead of the object's value when the tween starts).</summary>
    public LTDescr setFrom(float value)
    {
        from = new Vector3(value, value, value);
        hasFrom = true;
        return this;
    }

    /// <summary>true: runs on unscaled time, so it keeps going while Time.timeScale is 0.</summary>
    public LTDescr setUseEstimatedTime(bool useEstimatedTime)
    {
        this.useEstimatedTime = useEstimatedTime;
        return this;
    }

    /// <summary>Advances one frame; false when the tween is finished or its object is gone.</summary>
    internal bool Advance()
    {
        if (target == null)
        {
            return false;
        }

        float dt = useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f)
            {
                return true;
            }

            dt = -delay;
            delay = 0f;
        }

        if (!started)
        {
            started = true;
            Vector3 current = Read();
            if (!hasFrom)
            {
                from = current;
            }

            if (kind == Kind.RotateZ)
            {
                from.z = to.z - Mathf.DeltaAngle(from.z, to.z);
            }
        }

        passed += dt;
        float t = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
        float e = Ease(ease, forward ? t : 1f - t);
        Write(from + (to - from) * e);
        if (t < 1f)
        {
            return true;
        }

        if (!pingPong)
        {
            return false;
        }

        passed = time > 0f ? passed - time : 0f;
        if (forward)
        {
            forward = false;
            return true;
        }

        forward = true;
        if (loopsLeft > 0)
        {
            loopsLeft--;
        }

        return loopsLeft != 0;
    }

    Vector3 Read()
    {
        Transform tr = target.transform;
        switch (kind)
        {
            case Kind.Move: return tr.position;
            case Kind.Scale: return tr.localScale;
            case Kind.RotateZ: return tr.localEulerAngles;
            default: return tr.localPosition;
        }
    }

    void Write(Vector3 v)
    {
        Transform tr = target.transform;
        switch (kind)
        {
            case Kind.Move:
                tr.position = v;
                break;
            case Kind.MoveLocal:
                tr.localPosition = v;
                break;
            case Kind.MoveLocalX:
                Vector3 px = tr.localPosition;
                px.x = v.x;
                tr.localPosition = px;
                break;
            case Kind.MoveLocalY:
                Vector3 py = tr.localPosition;
                py.y = v.y;
                tr.localPosition = py;
                break;
            case Kind.Scale:
                tr.localScale = v;
                break;
            case Kind.RotateZ:
                Vector3 angles = tr.localEulerAngles;
                angles.z = v.z;
                tr.localEulerAngles = angles;
                break;
        }
    }

    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeOutBounce: return BounceOut(t);
            case LeanTweenType.easeInBounce: return 1f - BounceOut(1f - t);
            default: return t;
        }
    }

    /// <summary>Robert Penner's bounce-out curve.</summary>
    static float BounceOut(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }

        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }

        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }

        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
