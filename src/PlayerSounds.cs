/*
 * Plays player sounds on three sources. Walking uses the clip that Start assigns, with its volume
 * equal to Speed. Named actions look up a clip, and damage picks a random clip.
 */
using System;
using UnityEngine;

/// <summary>
/// Описывает все действия по воспроизведению звуков
/// </summary>
public class PlayerSounds : MonoBehaviour
{

    [Serializable]
    public class ActionSounds
    {
        public string ActionName;
        public AudioClip Clip;
    }

    [Header("Clips")]
    public AudioClip walk;
    public AudioClip[] take_damage;
    public ActionSounds[] action_sounds;

    [Header("Sources")]
    public AudioSource walk_src;
    public AudioSource action_src;
    public AudioSource take_damage_src;

    // Скорость ходьбы меняет громкость звука.
    private float speed;

    public float Speed
    {
        get { return speed; }
        set
        {
            speed = value;
            walk_src.volume = speed;
        }
    }

    // основные значения
    private void Start()
    {
        walk_src.clip = walk;
    }

    // воспроизведение действия по названию
    public void PlayAction(string action_name)
    {
        // The first matching name wins; with no match, the source plays the clip it already held.
        foreach (var one in action_sounds)
        {
            if (one.ActionName == action_name)
            {
                action_src.clip = one.Clip;
                break;
            }
        }
        action_src.Play();
    }

    // воспроизведение звука получения дамага
    public void TakeDamage()
    {
        // A new damage sound never interrupts one that is still playing.
        if (take_damage_src.isPlaying) return;
        // Integer Random.Range excludes the upper bound, so the index stays inside the array.
        take_damage_src.clip = take_damage[UnityEngine.Random.Range(0, take_damage.Length)];
        take_damage_src.Play();
    }
}
