using UnityEngine;

/// <summary>
/// Plays a clip by name through the SoundManagerNew beside it, so its SFX setting still rules.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager _instance;

    [SerializeField] private AudioClip[] clips;
    private SoundManagerNew player;

    private void Awake()
    {
        _instance = this;
        player = GetComponent<SoundManagerNew>();
    }

    public void Play(string soundName)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == soundName)
            {
                player.PlayOneShot(clip);
                return;
            }
        }
        Debug.Log("No sound named " + soundName);
    }
}
