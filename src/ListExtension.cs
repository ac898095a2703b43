/*
 * Removes list items from the end. UnstableRemoveAt first copies the last item into the removed
 * slot, so element order changes.
 */
using System.Collections.Generic;

public static class ListExtension
{
    public static void UnstableRemoveAt<T> (this List<T> list, int index)
    {
        int lastIndex = list.Count - 1;
        list [index] = list [lastIndex];
        list.RemoveLast<T> ();
    }

    public static void RemoveLast<T>(this List<T> list) {
        list.RemoveAt (list.Count - 1);
    }
}
