/*
 * Moves the object along axisToMoveOn by unitsToMove over timeLimit, shaped by the curve, after an
 * optional delay, then raises onFinished; in forever mode it keeps moving from the global clock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MoveAnimation : MonoBehaviour
{
    [SerializeField] private bool test;
    [SerializeField] private bool startOnAwake;
    [SerializeField] private bool animateForever;
    [SerializeField] private AnimationCurve curve;

    [SerializeField] private float wait;
    [SerializeField] private float timeLimit;
    [SerializeField] private float unitsToMove;
    [SerializeField] private Vector3 axisToMoveOn;

    [SerializeField] private UnityEvent onFinished;

    private Vector3 to;
    private Vector3 from;

    private void Awake()
    {
        // from and to are set once here and reset only by RecalculateTargets, so each Animate
        // replays the same path.
        from = transform.position;
        to = transform.position + axisToMoveOn * unitsToMove;
        if (test || startOnAwake)
        {
            Animate();
        }
    }
    public void RecalculateTargets()
    {
        from = transform.position;
        to = transform.position + axisToMoveOn * unitsToMove;
    }
    public void Animate()
    {
        // Cancels a running wait or move so two coroutines never drive the position together.
        StopAllCoroutines();
        if(wait > 0)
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
        float ratio = 0;
        float elapsed = 0;
        // In forever mode elapsed stays 0, so this loop does not end and onFinished is not raised.
        while(elapsed <= timeLimit)
        {
            if (!animateForever)
            {
                elapsed += Time.deltaTime;
            }
            // With timeLimit = 2 and elapsed = 1 the curve is read at 0.5; forever mode reads it
            // at Time.time / 2, past 1, so the curve's wrap mode decides the repeat.
            ratio = curve.Evaluate(animateForever ? (Time.time / timeLimit) : elapsed / timeLimit);
            // Unclamped, so curve values outside 0..1 overshoot the path.
            transform.position = Vector3.LerpUnclamped(from, to, ratio);

            yield return null;
        }
        if(onFinished != null)
        {
            onFinished.Invoke();
        }
    }
}
