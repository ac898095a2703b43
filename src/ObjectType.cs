/*
 * A serializable name paired with two AudioClipGroups, named Swipe and Collision.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectType 
{
	public int selectedID = 0;
	public string name = "Default";
	public bool foldout = true;

	public AudioClipGroup swipe = new AudioClipGroup("Swipe");
	public AudioClipGroup collision = new AudioClipGroup("Collision");

	public ObjectType()
	{
	}
	
	public ObjectType( string name  )
	{
		this.name = name;
	}
}
