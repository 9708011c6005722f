/*
 * Tweens the z rotation from the angle held in Awake to rotateTo, after an optional delay, and can
 * repeat the pass whenever one completes while the object is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneralRotator : MonoBehaviour
{
    [SerializeField] private bool test;
    [SerializeField] private bool startOnAwake;
    [SerializeField] private bool rotateForever;
    [SerializeField] private float rotateTo;
    [SerializeField] private float timeLimit = 1;
    [SerializeField] private float waitBeforeStart;
    [SerializeField] private AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);
    private float rotateFrom;
    private WaitForSeconds wait;

    private void Awake()
    {
        // Built once, so changing waitBeforeStart later has no effect on the delay.
        wait = new WaitForSeconds(waitBeforeStart);
        // Captured only here, so every repeated pass starts again from this angle rather than from
        // where the last pass ended.
        rotateFrom = transform.rotation.eulerAngles.z;
        if (test || startOnAwake)
        {
            Rotate();
        }
    }

    public void Rotate()
    {
        if (waitBeforeStart > 0)
        {
            StartCoroutine(Wait());
        }
        else
        {
            Tween();
        }
    }

    private void Tween()
    {
        LeanTween.value(0, 1, timeLimit).setOnUpdate(UpdateValue).setOnComplete(()=>
        {
            // The repeat goes through Rotate, so each pass waits waitBeforeStart again before
            // turning.
            if(rotateForever && gameObject.activeSelf)
            {
                Rotate();
            }
        });
    }
    private void UpdateValue(float result)
    {
        // The tween runs 0..1 and the curve maps it to the share of the way from rotateFrom to
        // rotateTo. With rotateFrom = 0, rotateTo = 90 and a linear curve, result = 0.5 gives 45.
        float ratio = curve.Evaluate(result);
        float angle = rotateFrom + (rotateTo - rotateFrom) * ratio;
        // Only z is kept; the rotation is rebuilt with x and y at zero.
        transform.rotation = Quaternion.Euler(Vector3.forward * angle);
    }
    private IEnumerator Wait()
    {
        yield return wait;
        Tween();
    }
}
