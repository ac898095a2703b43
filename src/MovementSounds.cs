/*
 * Plays a looping PlayerAudioSource while the attached rigidbody moves, with volume following
 * speed. Update sets a target volume equal to speed times audioMultiplier, capped at 1. It starts
 * playback when motion begins and sets the target to 0 when motion stops. The coroutine started in
 * OnEnable moves each group's active volume one step toward the target per frame. Once the target
 * is 0 and the average volume is near 0, it stops all sources.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Obvaria/Audio/Movement Sound")]
public class MovementSounds : MonoBehaviour {

	public PlayerAudioSource audioSource;

	public float 	minMagnitude = 0.1f;
	public float	audioMultiplier = 1f;
	public bool 	usePitch = true;
	private bool 	isPlaying = false;

	private float desiredVolume = 0f;
	/// <summary>
	/// Per-frame volume steps. The fast step applies while the gap to the target is more than 0.2,
	/// and the slow step applies once closer.
	/// </summary>
	private float fastVolumeChange = 0.12f;
	private float slowVolumeChange = 0.04f;
	
	// Use this for initialization
	void OnEnable () {
		audioSource.LoopAll(true);

		StartCoroutine("CoroutineFadeControl");
	}
	
	// Update is called once per frame
	void Update () {
		if(audioSource == null || rigidbody == null) return;

		bool moving = rigidbody.velocity.magnitude > minMagnitude;

		if(moving)
		{
			// With multiplier 1, a speed of 0.5 gives 0.5, and a speed of 3 is capped to 1.
			desiredVolume = rigidbody.velocity.magnitude  * audioMultiplier;
			if(desiredVolume > 1f)
				desiredVolume = 1f;
		}

		// Playback starts only here. isPlaying then stays true until the coroutine has faded the
		// sound to silence.
		if(moving && !audioSource.AreAllPlaying())
		{
			audioSource.PlayAll();
			isPlaying = true;
		}
		else if(!moving)
		{
			desiredVolume = 0f;
		}
	}

	IEnumerator CoroutineFadeControl() 
    {
		float volumeChange = 0.01f;
		bool isChanging = false;
		while(true)
		{	
			if(isPlaying)
			{
				foreach(AudioSourceGroup source in audioSource.groups)
				{
					// Starting at 0.9 with a target of 0.5, the volume drops by 0.12 twice to
					// 0.66, then by 0.04 per step to 0.50.
					if(source != null && !MathUtils.ApproximatelyEqual(desiredVolume, source.ActiveVolume, 0.01f)) // Compare Active Volumes
					{
						isChanging = true;

						// If the desired volume is smaller than the current volume.
						if(source.ActiveVolume > desiredVolume) 
						{
							if(source.ActiveVolume - 0.2f > desiredVolume) 
							{
								volumeChange = fastVolumeChange;
							} 
							else 
							{
								volumeChange = slowVolumeChange;
							}
							source.ActiveVolume -= volumeChange;
							source.source.Volume(source.audioType, source.ActiveVolume);
						} 
						else if(source.ActiveVolume < desiredVolume)
						{
							isChanging = true;

							if(source.ActiveVolume + 0.2f < desiredVolume) 
							{
								volumeChange = fastVolumeChange;
							} 
							else 
							{
								volumeChange = slowVolumeChange;
							}
							source.ActiveVolume += volumeChange;
							source.source.Volume(source.audioType, source.ActiveVolume);
						}
					}
				}
				// Stops everything only once the target is 0 and the average volume is within 0.01
				// of 0.
				if(desiredVolume <= 0f && MathUtils.ApproximatelyEqual(audioSource.GetAverageVolume(),0f, 0.01f))
				{
					isChanging = false;
					isPlaying = false;
					audioSource.StopAll();
				}

				if(usePitch && isChanging)
				{
					// The pitch is set to the target volume, so slower movement plays at a lower
					// pitch.
					audioSource.SetPitchAll(desiredVolume); // small values should be slow
					yield return null;
				}
				else
				{
					yield return new WaitForEndOfFrame();
				}
			}
			else
				yield return new WaitForEndOfFrame();
		}
	}
}
