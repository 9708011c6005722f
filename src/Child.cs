using UnityEngine;

/// <summary>
/// Sits on each of MoveChilds' children.
/// </summary>
public class Child : MonoBehaviour
{
    /// <summary>
    /// Moves unitsAway farther from the parent, along the line from the parent to this object.
    /// </summary>
    public void Setup(float unitsAway)
    {
        Vector3 direction = (transform.position - transform.parent.position).normalized;
        transform.position = transform.position + direction * unitsAway;
    }
}
