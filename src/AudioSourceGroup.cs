/*
 * Wraps a Unity AudioSource and keeps two values each for volume and pitch: a core value and an
 * active one. Temporary changes are applied as offsets from the core and can later be reset to it.
 * Volume reaches the source through its Volume call together with the group's audioType; pitch is
 * written straight to source.pitch. RandomizeClip picks the next clip from audioClipList, and
 * EditorOnly holds selection indices and clip-change flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AudioSourceGroup 
{
	[Serializable]
	public class EditorOnly	
	{
		public int 	selectedList = 0;
		public int 	selectedType = 0;
		public int 	selectedGroup = 0;
		
		public bool changeClip = false;
		public bool foldout = true;
		public bool clipChanged = true;

		/// <summary>
		/// Called by SetClip. It clears the pending change request and marks the clip as changed.
		/// </summary>
		public void ClipHasChanged()
		{
			changeClip = false;
			clipChanged = true;
		}
	}

	public string 			type;
	public string			group;
	public AudioSource		source;
	[SerializeField] private bool			isPlaying = false;
	[SerializeField] private bool			mute = false;
	public bool				playOnAwake = false;

	public EditorOnly		editor = new EditorOnly();
	public AudioType		audioType = AudioType.Effect;
	public string 			list = "Music";
	public List<AudioClip>	audioClipList = new List<AudioClip>();
	public bool				loop = true;

	[SerializeField] private float			volume = 1f;
	[SerializeField] private float			pitch = 1f;
	/// <summary>
	/// float.MinValue means the core value has not been captured yet. The first read of CoreVolume,
	/// or the first write of ActiveVolume, copies the current value in.
	/// </summary>
	[SerializeField] private float			defaultVolume = float.MinValue;
	[SerializeField] private float			defaultPitch = float.MinValue;
	[SerializeField] private string 		parentName = "Default";

	public AudioSourceGroup( string parentName)
	{
		this.parentName = parentName;
	}



	#region Properties

	public bool IsPlaying
	{
		get
		{
			return isPlaying;
		}
	}

	public bool Mute
	{
		get
		{
			return mute;
		}
		set
		{
			mute = value;
			source.mute = mute;
		}
	}

	public bool BypassEffect
	{
		get
		{
			return source.bypassEffects;
		}
		set
		{
			source.bypassEffects = value;
		}
	}

	public int Priority
	{
		get
		{
			return source.priority;
		}
		set
		{
			source.priority = value;
		}
	}

	/// <summary>
	/// With volume 0.6 and no core captured, a read returns 0.6 and stores it. Setting 0.8 makes
	/// both the core and the active value 0.8 and sends 0.8 to the source.
	/// </summary>
	public float CoreVolume
	{
		get
		{
			if(defaultVolume == float.MinValue)
			{
				defaultVolume = volume;
			}

			return defaultVolume;
		}
		set
		{
			defaultVolume = value;
			volume = defaultVolume;
			source.Volume(audioType, volume);
		}
	}

	public float CorePitch
	{
		get
		{
			if(defaultPitch == float.MinValue)
			{
				defaultPitch = pitch;
			}

			return defaultPitch;
		}
		set
		{
			defaultPitch = value;
			pitch = defaultPitch;
			source.pitch = pitch;
		}
	}

	/// <summary>
	/// Captures the core before the first change, so the core keeps the value held before any
	/// temporary change.
	/// </summary>
	public float ActiveVolume
	{
		get
		{
			return volume;
		}
		set
		{
			if(defaultVolume == float.MinValue)
			{
				defaultVolume = volume;
			}
			volume = value;
			source.Volume(audioType, volume);
		}
	}

	public float ActivePitch
	{
		get
		{
			return pitch;
		}
		set
		{
			if(defaultPitch == float.MinValue)
			{
				defaultPitch = pitch;
			}
			pitch = value;
			source.pitch = pitch;
		}
	}

	#endregion



	#region Functions

	public void SetClip( AudioClip clip )
	{
		source.clip = clip;
		editor.ClipHasChanged();
	}

	/// <summary>
	/// Re-enables a disabled source and marks the group as playing even when there is no clip. In
	/// that case only a warning is logged.
	/// </summary>
	public void Play()
	{
		isPlaying = true;
		
		if(!source.enabled)
		{
			source.enabled = true;
		}
		
		if(source.clip == null)
		{
			Debug.LogWarning("No audioclips were found on " + parentName+ ".");
		}
		else
		{
			source.Play();
		}
	}

	public void Stop()
	{
		isPlaying = false;
		
		if(!source.enabled)
		{
			source.enabled = true;
		}
		source.Stop();
	}

	public void SetActiveAsCore()
	{
		defaultVolume = volume;
		defaultPitch = pitch;
	}

	/// <summary>
	/// Turns looping off on the source and applies the active volume again.
	/// </summary>
	public void Check()
	{
		source.loop = false;
		source.Volume(audioType, ActiveVolume);
	}

	/// <summary>
	/// Offsets from the core volume and clamps the result to 0..1: core 0.9 plus 0.3 gives 1, and
	/// core 0.2 minus 0.5 gives 0.
	/// </summary>
	public void SetTempVolumeChangeAmount( float amount )
	{
		float tempVolume = CoreVolume + amount;
		if(tempVolume < 1f && tempVolume > 0f)
		{
			ActiveVolume = tempVolume;
		}
		else if(tempVolume >= 1f)
		{
			ActiveVolume = 1f;
		}
		else if(tempVolume <= 0f)
		{
			ActiveVolume = 0f;
		}
	}

	/// <summary>
	/// Offsets from the core pitch without any clamping.
	/// </summary>
	public void SetTempPitchChangeAmount( float amount )
	{
		ActivePitch = CorePitch + amount;
	}

	/// <summary>
	/// Restores only the stored value. The source keeps its current level until the next volume
	/// write.
	/// </summary>
	public void ResetVolume()
	{
		volume = CoreVolume;
	}

	public void ResetPitch()
	{
		pitch = CorePitch;
	}

	/// <summary>
	/// When there are two or more clips, draws again while the index matches the current clip's. If
	/// the current clip is not in the list, FindIndex gives -1 and any draw is accepted. The source
	/// is stopped and the new clip assigned, but the clip is not played.
	/// </summary>
	public void RandomizeClip()
	{
		if(audioClipList != null && audioClipList.Count > 0)
		{
			// Find the current index in the clip list.
			int tempID = audioClipList.FindIndex(clip => clip == source.clip);
			int prevID = tempID;
			do
			{
				tempID = UnityEngine.Random.Range(0, audioClipList.Count);
			} while(audioClipList.Count > 1 && tempID == prevID);

			Stop();
			SetClip(audioClipList[tempID]);
		}
		else
		{
			Debug.Log("AudioClipList does not have any clips in it.", source.gameObject);
		}
	}

	#endregion
}
