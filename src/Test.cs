using UnityEngine;

/// <summary>
/// This component does nothing, since Start and Update are empty.
/// </summary>
public class Test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
