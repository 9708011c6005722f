using UnityEngine;

/// <summary>
/// The coin prefab's script.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public void AddVelocity(Vector3 velocity)
    {
        GetComponent<Rigidbody2D>().velocity = velocity;
    }
}
