/*
 * The top level of the clip catalogue: a named list of AudioGroupTypes and a parallel list of
 * their names, which Add and Clear keep in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AudioGroupMaster 
{
	public string groupName = "Default";
	public List<AudioGroupType> types = new List<AudioGroupType>();
	public List<string> content = new List<string>();

	public AudioGroupMaster( string name )
	{
		this.groupName = name;
	}

	public void Add( AudioGroupType type )
	{
		types.Add( type );
		content.Add( type.name );
	}

	public void Clear()
	{
		types.Clear();
		content.Clear();
	}
}
