// Replacement for LeanTween, the outside tweening library, written from the project's calls: the
// members called, no more. Tweens advance each frame by Time.deltaTime, end exactly on their end
// value, then call onComplete once; a tween whose GameObject is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
}

public class LTDescr
{
    internal GameObject gameObject;
    internal float time;
    internal float passed;
    internal bool paused;
    internal Action<float> apply;
    internal Action onComplete;

    /// <summary>
    /// The ease type is ignored, so every tween runs linearly; LeanTween shapes the curve by the
    /// type given.
    /// </summary>
    public LTDescr setEase(LeanTweenType easeType)
    {
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, t => callOnUpdate(Lerp(from, to, t)));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        Vector3 from = transform.localPosition;
        return Add(gameObject, time, t => transform.localPosition = Lerp(from, to, t));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        Vector3 from = transform.localScale;
        return Add(gameObject, time, t => transform.localScale = Lerp(from, to, t));
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(d => d.gameObject == gameObject);
    }

    public static void pauseAll()
    {
        foreach (LTDescr d in tweens)
        {
            d.paused = true;
        }
    }

    public static void reset()
    {
        tweens.Clear();
    }

    // Called by the engine stand-in once a frame.
    internal static void update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!d.gameObject)
            {
                tweens.Remove(d);
            }
            else if (!d.paused && tweens.Contains(d))
            {
                d.passed += Time.deltaTime;
                float t = d.time > 0f ? Math.Min(1f, d.passed / d.time) : 1f;
                d.apply(t);
                if (t >= 1f)
                {
                    tweens.Remove(d);
                    if (d.onComplete != null)
                    {
                        d.onComplete();
                    }
                }
            }
        }
    }

    private static LTDescr Add(GameObject gameObject, float time, Action<float> apply)
    {
        LTDescr d = new LTDescr { gameObject = gameObject, time = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    private static float Lerp(float from, float to, float t)
    {
        return t >= 1f ? to : from + (to - from) * t;
    }

    private static Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
        return new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t));
    }
}
