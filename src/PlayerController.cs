/*
 * Keeps the player's current state on the instance set in Awake and exposes it through a static
 * property. GameManager returns the player to Aiming after each pot or miss, GameController sets
 * Shooting, and the camera-follow methods switch between CameraFollowing and Aiming.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController _instance;
    public PlayerState myState;

    public static PlayerState MyState
    {
        get
        {
            return _instance.myState;
        }

        set
        {
            _instance.myState = value;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void StartGame()
    {
        StartAiming();
    }

    public void StartAiming()
    {
        MyState = PlayerState.Aiming;
    }

    public void Shooting()
    {
        MyState = PlayerState.Shooting;

    }

    public void CameraStartFollowingAnim()
    {
        MyState = PlayerState.CameraFollowing;
    }

    public void CameraStopFollowingAnim()
    {
        MyState = PlayerState.Aiming;
    }
}
