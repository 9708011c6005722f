// Stand-in for LeanTween, the tween library no package registry serves: value, move and moveLocalY,
// linear, stepped by the stand-in engine's frame loop: the delay, then the duration, the last update at
// the end value, then the completion.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal float delay, time, elapsed;
    internal Action<float> apply;
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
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
    static List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr value(float from, float to, float time)
    {
        LTDescr tween = Add(time);
        tween.apply = ratio => tween.onUpdate?.Invoke(from + (to - from) * ratio);
        return tween;
    }

    /// <summary>Moves from where the object is when the tween starts, after its delay.</summary>
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3? from = null;
        LTDescr tween = Add(time);
        tween.apply = ratio => gameObject.transform.position = Vector3.LerpUnclamped(from ??= gameObject.transform.position, to, ratio);
        return tween;
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        float? from = null;
        LTDescr tween = Add(time);
        tween.apply = ratio =>
        {
            Vector3 local = gameObject.transform.localPosition;
            from ??= local.y;
            gameObject.transform.localPosition = new Vector3(local.x, from.Value + (to - from.Value) * ratio, local.z);
        };
        return tween;
    }

    static LTDescr Add(float time)
    {
        LTDescr tween = new LTDescr { time = time };
        tweens.Add(tween);
        return tween;
    }

    public static void update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.delay > 0)
            {
                tween.delay -= Time.deltaTime;
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float ratio = tween.time > 0 ? Math.Min(1, tween.elapsed / tween.time) : 1;
            tween.apply(ratio);
            if (ratio < 1)
                continue;
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }

    public static void reset() => tweens.Clear();
}
