/*
 * Tweens the object to target's position with LeanTween and back to where it stood at Awake,
 * raising events at the start of Move and at the end of each direction.
 */
using UnityEngine;
using UnityEngine.Events;

public class MoveTo : MonoBehaviour
{
    [SerializeField] private bool test;
    [SerializeField] private float timeLimit;
    [SerializeField] private Transform target;
    [Space(10)]
    [SerializeField] private UnityEvent onFinsished;
    [SerializeField] private UnityEvent onReversed;
    [SerializeField] private UnityEvent onStart;

    Vector3 startPosition;

    private void Awake()
    {
        // The only point Reverse returns to; it is not updated after later moves.
        startPosition = transform.position;
        if (test)
        {
            Move();
        }
    }

    public void Move()
    {
        if (onStart != null)
            onStart.Invoke();
        // target.position is read when Move is called, so a target moved later is not followed.
        LeanTween.move(this.gameObject, target.position, timeLimit).setOnComplete(()=> 
        {
            if(onFinsished != null)
                onFinsished.Invoke();
        
        });
    }
    /// <summary>
    /// Unlike Move, this raises no start event.
    /// </summary>
    public void Reverse()
    {
        LeanTween.move(this.gameObject, startPosition, timeLimit).setOnComplete(() =>
        {
            if (onReversed != null)
                onReversed.Invoke();

        });
    }
}
