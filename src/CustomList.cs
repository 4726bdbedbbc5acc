/*
 * List helpers. Last reads the final element and throws on an empty list. Shuffle permutes the
 * list in place with a Fisher–Yates pass using Unity's Random.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CustomList
{
    public static T Last<T>(List<T> list)
    {
        return list[list.Count - 1];
    }

    public static void Shuffle<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // The integer Random.Range excludes its upper bound, so passing i + 1 lets j equal i
            // and leaves each order equally likely.
            int j = Random.Range(0, i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }
}
