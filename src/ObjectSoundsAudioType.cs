/*
 * Serializable playback settings for one ObjectGroup: wait time, pitch and maximum volume.
 */
using UnityEngine;
using System;

[Serializable]
public class ObjectSoundsAudioType 
{ 
	public AudioClipManager.ObjectGroup	group;
	public float				wait = 0.1f;
	public float				pitch = 1.0f;
	public float				maxVolume = 1.0f;

	public ObjectSoundsAudioType()
	{
	}

	/// <summary>
	/// This constructor's default wait is 1, while the parameterless constructor keeps the field's
	/// 0.1.
	/// </summary>
	public ObjectSoundsAudioType( AudioClipManager.ObjectGroup group, float wait = 1, float pitch = 1, float maxVolume = 1 )
	{
		this.group 		= group;
		this.wait 		= wait;
		this.pitch 		= pitch;
		this.maxVolume 	= maxVolume;
	}

	/// <summary>
	/// Sets only group and pitch. wait and maxVolume keep their current values.
	/// </summary>
	public void Init( AudioClipManager.ObjectGroup group, float pitch = 1 )
	{
		this.group 		= group;
		this.pitch 		= pitch;
	}
}
