using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scales the object between the serialized from and to over timeLimit, shaped by the curve, after
/// an optional delay; in forever mode the scale keeps following the global clock.
/// </summary>
public class ScaleAnimation : MonoBehaviour
{
    [SerializeField] private bool test;
    [SerializeField] private bool startOnAwake;
    [SerializeField] private bool animateForever;
    [SerializeField] private AnimationCurve curve;

    [SerializeField] private float wait;
    [SerializeField] private float timeLimit;
    [SerializeField] private Vector3 from;
    [SerializeField] private Vector3 to;

    private void Awake()
    {
        // Cleared first, so only startOnAwake can start the animation here.
        test = false;
        if (test || startOnAwake)
        {
            Animate();
        }
    }
    public void Animate()
    {
        // Cancels a running wait or scale so only one coroutine writes localScale.
        StopAllCoroutines();
        if (wait > 0)
        {
            StartCoroutine(Wait());
        }
        else
        {
            StartCoroutine(AnimateOverTime());
        }
    }
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(wait);
        StartCoroutine(AnimateOverTime());
    }

    private IEnumerator AnimateOverTime()
    {
        float elapsed = 0;
        // In forever mode elapsed stays 0, so this loop keeps running until the coroutines are
        // stopped.
        while (elapsed <= timeLimit)
        {
            if (!animateForever)
            {
                elapsed += Time.deltaTime;
            }
            // With timeLimit = 2 and elapsed = 0.5 the curve is read at 0.25; in forever mode
            // Time.time / timeLimit grows past 1, leaving the repeat to the curve's wrap mode.
            transform.localScale = Vector3.LerpUnclamped(from, to, curve.Evaluate(animateForever ? (Time.time / timeLimit) : elapsed / timeLimit));

            yield return null;
        }

    }
}
