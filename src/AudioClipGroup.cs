/*
 * A serializable named list of AudioClips with a parallel list of their names, filled through Add
 * and emptied through Clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AudioClipGroup 
{
	public int selectedID = 0;
	public bool foldout = false;
	public string name = "Default";
	public List<AudioClip> clips = new List<AudioClip>();
	public List<string> content = new List<string>();

	public AudioClipGroup()
	{
		// Both constructors put a null slot at the start of clips. Until Clear runs, clips
		// therefore holds one more entry than content.
		this.clips.Add(null);
	}
	public AudioClipGroup( string name )
	{
		this.name = name;
		this.clips.Add(null);
	}

	public void Add( AudioClip clip )
	{
		this.clips.Add(clip);
		this.content.Add(clip.name);
	}

	public void Clear()
	{
		this.clips.Clear();
		this.content.Clear();
	}
}
