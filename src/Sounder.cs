using UnityEngine;

/// <summary>
/// Plays the game's one-shot sounds by name from Resources/Sounds.
/// </summary>
public class Sounder : MonoBehaviour
{
    public static Sounder Instance;

    public AudioSource source;

    void Awake()
    {
        Instance = this;
    }

    public void Play(string name)
    {
        source.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
    }
}
