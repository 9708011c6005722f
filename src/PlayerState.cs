/// <summary>
/// Player phases; Program waits for Aiming before passing each flick.
/// </summary>
public enum PlayerState
{
    Aiming,
    Shooting,
    CameraFollowing
}
