/*
 * Passes unitsAway to the Setup of each Child in the array, on demand or at Awake when test is
 * set.
 */
using UnityEngine;

public class MoveChilds : MonoBehaviour
{
    [SerializeField] private bool test;
    [SerializeField] private float unitsAway;
    [SerializeField] private Child[] childs;

    private void Awake()
    {
        if (test)
        {
            Move();
        }
    }

    public void Move()
    {
        // An empty array makes Move do nothing.
        if (childs.Length <= 0)
            return;

        foreach(Child child in childs)
        {
            child.Setup(unitsAway);
        }
    }
}
