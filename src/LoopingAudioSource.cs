using UnityEngine;

/// <summary>
/// A looping clip whose volume eases toward TargetVolume. The owner must call Update every frame
/// for the volume to change.
/// </summary>
public class LoopingAudioSource
{
	public AudioSource AudioSource { get; private set; }
	public float TargetVolume { get; private set; }


	public LoopingAudioSource(MonoBehaviour script, AudioClip clip)
	{
		AudioSource = script.gameObject.AddComponent<AudioSource>();
		AudioSource.loop = true;
		AudioSource.clip = clip;
		AudioSource.Stop();

		TargetVolume = 1f;
	}
	
	public void Play(float targetVolume)
	{
		if (!AudioSource.isPlaying)
		{
			// A fresh start begins from silence, so Play fades in rather than jumping.
			AudioSource.volume = 0f;
			AudioSource.Play();
		}
		TargetVolume = targetVolume;
	}
	
	public void Stop()
	{
		// This only sets the target; playback stops in Update once the volume falls below 0.01.
		TargetVolume = 0f;
	}
	
	public void Update()
	{
		if (AudioSource.isPlaying)
		{
			var volume = Mathf.Lerp(AudioSource.volume, TargetVolume, Time.deltaTime);
			AudioSource.volume = volume;
			// The ease only nears zero, so a stopping source ends once it is all but silent.
			if (TargetVolume == 0f && volume < 0.01f)
			{
				AudioSource.Stop();
			}
		}
	}
}
