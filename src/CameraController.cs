using UnityEngine;

/// <summary>
/// Sits on the main camera. While it follows a shot coin, the camera's x stays on the coin, but never
/// further right than the restricted pan.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController _instance;

    private Camera cam;
    private Transform coinToFollow;
    private float rightPanLimit = float.MaxValue;

    private void Awake()
    {
        _instance = this;
        cam = GetComponent<Camera>();
    }

    private void Update()
    {
        if (coinToFollow != null)
        {
            ChangeCameraXPos(Mathf.Min(coinToFollow.position.x, rightPanLimit));
        }
    }

    public void StartToFollowShotCoin(Transform coin)
    {
        coinToFollow = coin;
    }

    public void ChangeCameraSize(float size)
    {
        cam.orthographicSize = size;
    }

    public void ChangeCameraXPos(float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    public void RestrictRightPanTo(float x)
    {
        rightPanLimit = x;
    }
}
