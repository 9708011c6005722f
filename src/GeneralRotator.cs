using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens the z angle from its Awake value to rotateTo, optionally repeating.
/// </summary>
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
        wait = new WaitForSeconds(waitBeforeStart);
        // Captured once, so every repeat restarts from this angle rather than from where the last
        // run ended.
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
        LeanTween.value(rotateFrom, rotateTo, timeLimit).setOnUpdate(UpdateValue).setOnComplete(()=>
        {
            if(rotateForever && gameObject.activeSelf)
            {
                Rotate();
            }
        });
    }
    private void UpdateValue(float result)
    {
        // Turns the tweened angle back into 0..1 for the curve. With rotateTo = 90 and result =
        // 45, the curve gets 0.5.
        float ratio = curve.Evaluate(result / rotateTo);
        float actualRatio = rotateTo * ratio;
        transform.rotation = Quaternion.Euler(Vector3.forward * actualRatio);
    }
    private IEnumerator Wait()
    {
        yield return wait;
        Tween();
    }
}
