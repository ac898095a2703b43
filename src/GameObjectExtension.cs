/*
 * Lets any Object call a generic FindObjectOfType<T>, casting Unity's type-based lookup to T.
 */
using UnityEngine;

public static class GameObjectExtension
{
	public static T FindObjectOfType<T>(this Object o) where T : Object {
		return (T) Object.FindObjectOfType (typeof(T));
	}
}
