/*
 * Pairs an AudioSource with a value and a target volume. CoroutineFadeControl moves the source's
 * volume one step per frame toward that target, after AudioManager.GetVolume maps the target for
 * the Effect audio type. The caller must start the coroutine, and its loop has no exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ObjectAudioSource
{
	public AudioSource source;
	public float value = 0.0f;
	public float desiredVolume = 0.0f;
	public bool desiredStop = false;

	public ObjectAudioSource()
	{
	}

	public ObjectAudioSource( AudioSource s, float v)
	{
		source = s;
		value = v;
	}

	/// <summary>
	/// These are static, so they are shared by every instance. The fast step applies when the gap
	/// is more than 0.2, the slow step otherwise.
	/// </summary>
	public static float fastVolumeChange = 0.12f;
	public static float slowVolumeChange = 0.02f;

	/// <summary>
	/// Compares the source's volume with the mapped target, the same value the coroutine fades
	/// toward.
	/// </summary>
	public bool EqualsDesiredVolume(float within = 0.01f)
	{
		return MathUtils.ApproximatelyEqual(AudioManager.GetVolume(AudioType.Effect, desiredVolume), source.volume, within);
	}

	public IEnumerator CoroutineFadeControl() 
    {
		float volumeChange = 0.01f;
		while(true)
		{	
			float modDesiredVolume = AudioManager.GetVolume(AudioType.Effect, desiredVolume); 
			
			// From 0.1 toward a mapped 0.5, the volume rises by 0.12 to 0.22 and then 0.34, then
			// by 0.02 per frame.
			if(source != null && !MathUtils.ApproximatelyEqual(modDesiredVolume, source.volume)) 
			{
				if(source.volume > modDesiredVolume) 
				{
					if(source.volume - 0.2f > modDesiredVolume) 
					{
						volumeChange = fastVolumeChange;
					} 
					else 
					{
						volumeChange = slowVolumeChange;
					}
					source.volume -= volumeChange;
				} 
				else if(source.volume < modDesiredVolume)
				{
					if(source.volume + 0.2f < modDesiredVolume) 
					{
						volumeChange = fastVolumeChange;
					} 
					else 
					{
						volumeChange = slowVolumeChange;
					}
					source.volume += volumeChange;
				}
			}
			yield return null;
		}
	}
}
