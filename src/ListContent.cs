/*
 * A serializable pairing of a type name with a list of strings that starts empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class ListContent 
{
	public string typeName = "";
	public List<string> list = new List<string>();

	public ListContent( string typeName )
	{
		this.typeName = typeName;
	}
}
