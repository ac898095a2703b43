using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// <c>PlayerAudioSource</c> plays a list of <c>AudioSourceGroup</c>s on its object.
/// On Awake each group gets an AudioSource and, when it has none, its clips from the
/// <c>AudioClipManager</c> by list, type and group.
/// </summary>
[AddComponentMenu("Obvaria/Audio/Player Audio Source")]
public class PlayerAudioSource : MonoBehaviour {

	public List<AudioSourceGroup> groups = new List<AudioSourceGroup>();

	private bool fading = false;

	void Awake () {
		foreach(AudioSourceGroup group in groups)
		{
			if(group.source == null)
			{
				group.source = gameObject.AddComponent<AudioSource>();
			}
			if(group.audioClipList == null || group.audioClipList.Count == 0)
			{
				group.audioClipList = AudioManager.AudioClipManager.GetGroup(group.list, group.type, group.group);
			}
			group.RandomizeClip();
			group.source.loop = group.loop;
			group.ActiveVolume = group.CoreVolume;
			group.ActivePitch = group.CorePitch;

			if(group.playOnAwake)
			{
				group.Play();
			}
		}
	}

	public void PlayAll()
	{
		foreach(AudioSourceGroup group in groups) group.Play();
	}

	public void StopAll()
	{
		foreach(AudioSourceGroup group in groups) group.Stop();
	}

	public void LoopAll( bool loop )
	{
		foreach(AudioSourceGroup group in groups)
		{
			group.loop = loop;
			group.source.loop = loop;
		}
	}

	public bool AreAllPlaying()
	{
		return groups.TrueForAll(group => group.IsPlaying);
	}

	public void SetVolumeAll( float volume )
	{
		foreach(AudioSourceGroup group in groups) group.ActiveVolume = volume;
	}

	public void SetPitchAll( float pitch )
	{
		foreach(AudioSourceGroup group in groups) group.ActivePitch = pitch;
	}

	public float GetAverageVolume()
	{
		if(groups.Count == 0) return 0f;

		float total = 0f;
		foreach(AudioSourceGroup group in groups) total += group.ActiveVolume;
		return total / groups.Count;
	}

	public float GetAverageLength()
	{
		float total = 0f;
		int count = 0;
		foreach(AudioSourceGroup group in groups)
		{
			if(group.source.clip != null)
			{
				total += group.source.clip.length;
				count++;
			}
		}
		return count > 0 ? total / count : 0f;
	}

	public void NewRandomizedClip()
	{
		foreach(AudioSourceGroup group in groups) group.RandomizeClip();
	}

	/// <summary>
	/// <c>FadeUpAll</c> fades each group's active volume to <c>volume</c> over <c>duration</c> seconds;
	/// a volume of 0 fades to each group's core volume. <c>restart</c> false leaves a running fade alone.
	/// </summary>
	public void FadeUpAll( float duration, float volume = 0f, bool fromZero = false, bool play = true, bool restart = true )
	{
		if(fading && !restart) return;

		if(play)
		{
			foreach(AudioSourceGroup group in groups)
			{
				if(group.IsPlaying) continue;
				group.ActiveVolume = 0f;
				group.Play();
			}
		}
		StartFade(duration, volume, fromZero, true, false);
	}

	/// <summary>
	/// <c>FadeDownAll</c> fades each group's active volume to <c>volume</c> over <c>duration</c> seconds,
	/// and stops the groups at the end when <c>stop</c>. <c>restart</c> false leaves a running fade alone.
	/// </summary>
	public void FadeDownAll( float duration, float volume = 0f, bool stop = true, bool restart = true )
	{
		if(fading && !restart) return;

		StartFade(duration, volume, false, false, stop);
	}

	private void StartFade( float duration, float volume, bool fromZero, bool toCore, bool stop )
	{
		StopAllCoroutines();
		StartCoroutine(CoroutineFade(duration, volume, fromZero, toCore, stop));
	}

	IEnumerator CoroutineFade( float duration, float volume, bool fromZero, bool toCore, bool stop )
	{
		fading = true;

		float[] startVolumes = new float[groups.Count];
		for(int i = 0; i < groups.Count; i++)
		{
			startVolumes[i] = fromZero ? 0f : groups[i].ActiveVolume;
		}

		float startTime = Time.time;
		float progress = 0f;
		while(progress < 1f)
		{
			progress = duration > 0f ? Mathf.Clamp((Time.time - startTime) / duration, 0f, 1f) : 1f;
			for(int i = 0; i < groups.Count; i++)
			{
				float target = (toCore && volume == 0f) ? groups[i].CoreVolume : volume;
				groups[i].ActiveVolume = Mathf.Lerp(startVolumes[i], target, progress);
			}
			if(progress < 1f) yield return null;
		}

		if(stop) StopAll();
		fading = false;
	}
}
