/*
 * Spawns and launches a coin when a shot is requested, then tells the player, game manager and
 * camera about it and plays the flick and spin sounds. Awake publishes the instance that
 * GameManager calls through.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController _instance;
    public CoinManager coinPrefab;
    public Transform coinInitialPosition;

    public Transform testTr;
    public Vector3 testVec;

    public Animator handAnimator;

    private void Update()
    {

        testVec = Camera.main.WorldToViewportPoint(transform.position);
    }


    private void Awake()
    {
        _instance = this;
    }

    public void ShotCoin(Vector3 velocity)
    {
        handAnimator.SetBool("Flick", true);
        // The coin is parented under the launch point, so it starts at that point and moves with
        // it until its own physics takes over.
        CoinManager coin = Instantiate(coinPrefab, coinInitialPosition.position, Quaternion.identity, coinInitialPosition);
        coin.AddVelocity(velocity);
        PlayerController._instance.Shooting();
        GameManager._instance.CoinShot();
        CameraController._instance.StartToFollowShotCoin(coin.transform);

        SoundManager._instance.Play("CoinFlick");
        SoundManager._instance.Play("CoinSpin");
    }
}
