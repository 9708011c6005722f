/*
 * Raises the object by unitsToMove on the y axis with a LeanTween value, after an optional delay
 * run in a coroutine, raising onStart before and onFinished after the move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GeneralMover : MonoBehaviour
{
    [SerializeField] private bool test;
    [SerializeField] private bool startOnAwake;
    [SerializeField] private float unitsToMove;
    [SerializeField] private float timeLimit;
    [SerializeField] private float waitBeforeStart;
    [Space(10)]
    [SerializeField] private UnityEvent onStart;
    [SerializeField] private UnityEvent onFinished;

    private float initialY;
    private WaitForSeconds wait;

    private void Awake()
    {
        // The delay is built once here, so later changes to waitBeforeStart do not alter it.
        wait = new WaitForSeconds(waitBeforeStart);
        if(test || startOnAwake)
        {
            Move();
        }
    }

    public void Move()
    {
        if(waitBeforeStart > 0)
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
        if (onStart != null)
        {
            onStart.Invoke();
        }
        // Read when the tween starts, so each Move is relative to the current height: with
        // initialY = 1 and unitsToMove = 2 the object ends at y = 3.
        initialY = transform.position.y;
        LeanTween.value(0, unitsToMove, timeLimit).setOnUpdate(
            (float result) =>
            {
                // x and z are reread each update, so motion on those axes is kept.
                transform.position = new Vector3(transform.position.x, result + initialY, transform.position.z);
            }).setOnComplete(()=>{
            if(onFinished != null)
            {
                onFinished.Invoke();
            }
        });
    }
    private IEnumerator Wait()
    {
        yield return wait;
        Tween();
    }
}
