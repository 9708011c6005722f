/*
 * Holds the Rigidbody2D of every child jar, makes them all static one second after each enable,
 * and on Explode makes them dynamic and pushes each to the right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JarStack : MonoBehaviour
{
    private Rigidbody2D[] jars;

    private void Awake()
    {
        jars = GetComponentsInChildren<Rigidbody2D>();
    }

    public void Explode()
    {
        foreach(Rigidbody2D rb2D in jars)
        {
            // Made dynamic before the push so the force can move the body.
            GameManager._instance.MakeRigidBodyDynamic(rb2D);
            rb2D.AddForce(Vector2.right * 250);
        }
    }
    private void OnEnable()
    {
        // Stops an earlier pending wait so a re-enable restarts the one-second timer.
        StopAllCoroutines();
        StartCoroutine(Wait());
    }
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(1);
        foreach (Rigidbody2D rb2D in jars)
        {
            GameManager._instance.MakeRigidBodyStatic(rb2D);
        }
    }
}
