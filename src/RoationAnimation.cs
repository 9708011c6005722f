/*
 * Rotates the object from its Awake rotation by unitsToRotate around axisToRotate, shaped by the
 * curve, after an optional delay, either once over timeLimit with onFinished at the end or
 * forever, counting progress in cycles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RoationAnimation : MonoBehaviour
{
    [SerializeField] private bool test;
    [SerializeField] private bool startOnAwake;
    [SerializeField] private bool animateForever;
    [SerializeField] private AnimationCurve curve;

    [SerializeField] private float wait;
    [SerializeField] private float timeLimit;
    [SerializeField] private float unitsToRotate;
    [SerializeField] [Range(0,1)] private float startFrom;
    [SerializeField] private Vector3 axisToRotate;

    [SerializeField] private UnityEvent onFinished;
    private float lastTime;

    private Vector3 to;
    private Vector3 from;

    private void Awake()
    {
        from = transform.rotation.eulerAngles;
        // The Euler angles are added as vectors, so unitsToRotate scales each component of
        // axisToRotate.
        to = from + axisToRotate * unitsToRotate;
        if (test || startOnAwake)
        {
            Animate();
        }
    }
    public void RecalculateTargets()
    {
        from = transform.rotation.eulerAngles;
        to = from + axisToRotate * unitsToRotate;
    }
    public void Animate()
    {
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
        float ratio = 0;
        // startFrom offsets the start: in forever mode by a share of one cycle, otherwise by
        // seconds added to elapsed.
        float elapsed = startFrom;
        // Set here so the first GetTime measures from the coroutine's start.
        lastTime = Time.time;
        // In forever mode this stays true, so onFinished is not raised.
        while (elapsed <= timeLimit || animateForever)
        {
            elapsed += animateForever ? GetTime() : Time.deltaTime;
            // In forever mode elapsed already counts cycles, so it is used as the ratio directly;
            // otherwise seconds are divided by timeLimit.
            ratio = animateForever ? elapsed : elapsed / timeLimit;
            transform.rotation = Quaternion.SlerpUnclamped(Quaternion.Euler(from), Quaternion.Euler(to), curve.Evaluate(ratio));

            yield return new WaitForEndOfFrame();
        }
        if (onFinished != null)
        {
            onFinished.Invoke();
        }
    }
    private float GetTime()
    {
        // Time passed since the last call as a share of timeLimit: with timeLimit = 2 and 0.5
        // seconds since the last frame, it returns 0.25.
        float toReturn = (Time.time - lastTime) / timeLimit;
        lastTime = Time.time;
        return toReturn;
    }
}
