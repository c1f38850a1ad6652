using UnityEngine;

/// <summary>
/// Rain: RainIntensity from 0 to 1 sets the particle emission and the volume of the looping rain
/// sound.
/// </summary>
public class MyRainScript : MonoBehaviour
{
    public float RainIntensity;
    public ParticleSystem RainParticles;
    public float max_emission = 500f;
    public AudioClip RainSound;

    LoopingAudioSource rain_sound;

    void Start()
    {
        rain_sound = new LoopingAudioSource(this, RainSound);
    }

    void Update()
    {
        RainParticles.emissionRate = RainIntensity * max_emission;
        if (RainIntensity > 0)
            rain_sound.Play(RainIntensity);
        else
            rain_sound.Stop();
        rain_sound.Update();
    }
}
