/*
 * A serializable named list of AudioClipGroups. Both constructors start it with one group named
 * Default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InteractiveType 
{
	public int selectedID = 0;
	public string name = "Default";
	public bool foldout = true;

	public List<AudioClipGroup> groups = new List<AudioClipGroup>();

	public InteractiveType()
	{
		this.groups.Add(new AudioClipGroup());
	}
	
	public InteractiveType( string name )
	{
		this.name = name;
		this.groups.Add(new AudioClipGroup("Default"));
	}
}
