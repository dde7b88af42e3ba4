// Stand-in for the LeanTween asset's LTDescr (no asset here): one running tween and its chained settings.
using System;
using UnityEngine;

/// <summary>
/// A tween from a start value to an end value over a time, eased, then completed. The start of a
/// transform tween is read when the tween begins, after its delay.
/// </summary>
public class LTDescr
{
    internal enum Kind
    {
        Value,
        Move,
        MoveLocalX,
        MoveLocalY,
        Scale,
        RotateLocal
    }

    internal readonly Kind kind;
    internal readonly GameObject target;
    internal readonly RectTransform rect;
    internal Vector3 from;
    internal Vector3 to;
    internal bool hasFrom;
    internal float time;
    internal float delay;
    internal float passed;
    internal bool started;
    internal bool pingPong;
    internal bool forward = true;
    internal bool cancelled;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;
    internal Action<float> onUpdate;

    internal LTDescr(Kind kind, GameObject target, RectTransform rect, float time)
    {
        this.kind = kind;
        this.target = target;
        this.rect = rect;
        this.time = time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setEaseOutQuart()
    {
        return setEase(LeanTweenType.easeOutQuart);
    }

    public LTDescr setEaseInElastic()
    {
        return setEase(LeanTweenType.easeInElastic);
    }

    public LTDescr setEaseOutBack()
    {
        return setEase(LeanTweenType.easeOutBack);
    }

    public LTDescr setEaseInOutBack()
    {
        return setEase(LeanTweenType.easeInOutBack);
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    /// <summary>
    /// Advances the tween by dt seconds and applies it. Returns true when it has finished.
    /// </summary>
    internal bool Advance(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f)
            {
                return false;
            }
            dt = -delay;
            delay = 0f;
        }
        if (!started)
        {
            started = true;
            if (!hasFrom)
            {
                from = Read();
            }
        }

        passed += dt;
        bool done = time <= 0f || passed >= time;
        float t = time <= 0f ? 1f : Math.Min(passed / time, 1f);
        float eased = Ease(ease, forward ? t : 1f - t);
        Apply(from + (to - from) * eased);

        if (done && pingPong)
        {
            passed = 0f;
            forward = !forward;
            return false;
        }
        return done;
    }

    private Vector3 Read()
    {
        Transform tr = target.transform;
        switch (kind)
        {
            case Kind.Move:
                return rect.anchoredPosition3D;
            case Kind.MoveLocalX:
                return new Vector3(tr.localPosition.x, 0f, 0f);
            case Kind.MoveLocalY:
                return new Vector3(tr.localPosition.y, 0f, 0f);
            case Kind.Scale:
                return tr.localScale;
            case Kind.RotateLocal:
                return tr.localRotation.eulerAngles;
            default:
                return from;
        }
    }

    private void Apply(Vector3 value)
    {
        if (kind == Kind.Value)
        {
            if (onUpdate != null)
            {
                onUpdate(value.x);
            }
            return;
        }

        Transform tr = target.transform;
        switch (kind)
        {
            case Kind.Move:
                rect.anchoredPosition3D = value;
                break;
            case Kind.MoveLocalX:
                Vector3 px = tr.localPosition;
                tr.localPosition = new Vector3(value.x, px.y, px.z);
                break;
            case Kind.MoveLocalY:
                Vector3 py = tr.localPosition;
                tr.localPosition = new Vector3(py.x, value.x, py.z);
                break;
            case Kind.Scale:
                tr.localScale = value;
                break;
            case Kind.RotateLocal:
                tr.localRotation = Quaternion.Euler(value);
                break;
        }
        if (onUpdate != null)
        {
            onUpdate(value.x);
        }
    }

    internal static float Ease(LeanTweenType type, float t)
    {
        const float back = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeOutQuart:
                return 1f - (float)Math.Pow(1f - t, 4);
            case LeanTweenType.easeInBack:
                return (back + 1f) * t * t * t - back * t * t;
            case LeanTweenType.easeOutBack:
                float u = t - 1f;
                return 1f + (back + 1f) * u * u * u + back * u * u;
            case LeanTweenType.easeInOutBack:
                float s = back * 1.525f;
                if (t < 0.5f)
                {
                    float a = 2f * t;
                    return a * a * ((s + 1f) * a - s) / 2f;
                }
                float b = 2f * t - 2f;
                return (b * b * ((s + 1f) * b + s) + 2f) / 2f;
            case LeanTweenType.easeInElastic:
                if (t <= 0f || t >= 1f)
                {
                    return t <= 0f ? 0f : 1f;
                }
                return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * (2 * Math.PI / 3)));
            case LeanTweenType.easeOutExpo:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case LeanTweenType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2);
            // Any other ease type runs linear in this stub, while LeanTween gives each of its ease
            // types its own curve.
            default:
                return t;
        }
    }
}
