/*
 * The middle level of the clip catalogue: a named list of AudioClipGroups and a parallel list of
 * their names, which Add and Clear keep in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AudioGroupType 
{
	public int selectedID = 0;
	public bool foldout = false;
	public string name = "Default";

	public List<AudioClipGroup> groups = new List<AudioClipGroup>();
	public List<string> content = new List<string>();

	public AudioGroupType()
	{
		// Both constructors add one group named Default without adding its name to content, so
		// until Clear runs, groups has one more entry than content.
		this.groups.Add(new AudioClipGroup());
	}
	public AudioGroupType( string name )
	{
		this.name = name;
		this.groups.Add(new AudioClipGroup("Default"));
	}

	public void Add( AudioClipGroup group )
	{
		groups.Add(group);
		content.Add(group.name);
	}

	public void Clear()
	{
		groups.Clear();
		content.Clear();
	}
}
