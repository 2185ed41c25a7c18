using System;
using System.Collections.Generic;

public static class ListExtensions
{
    /// <summary>
    /// Removes and returns the first item that matches, or returns default(T) when none does.
    /// </summary>
    public static T PopItem<T>(this List<T> list, Predicate<T> match)
    {
        int index = list.FindIndex(match);
        if (index == -1)
        {
            return default(T);
        }
        return list.PopItemAt(index);
    }

    public static T PopItemAt<T>(this List<T> list, int index)
    {
        T item = list[index];
        list.RemoveAt(index);
        return item;
    }

    /// <summary>
    /// Removes and returns a random item. The list must not be empty.
    /// </summary>
    public static T PopRandomItem<T>(this List<T> list)
    {
        return list.PopItemAt(UnityEngine.Random.Range(0, list.Count));
    }

    /// <summary>
    /// The list must not be empty.
    /// </summary>
    public static T GetRandomItem<T>(this List<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Returns a new list of count different items picked at random, or of all items in random
    /// order when the list holds fewer.
    /// </summary>
    public static List<T> GetRandomItems<T>(this List<T> list, int count)
    {
        var result = list.Randomize();
        if (result.Count > count)
        {
            result.RemoveRange(count, result.Count - count);
        }
        return result;
    }

    /// <summary>
    /// True when both lists hold equal items in the same order.
    /// </summary>
    public static bool AreEqual<T>(this List<T> list, List<T> other)
    {
        if (list.Count != other.Count)
        {
            return false;
        }

        var comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < list.Count; i++)
        {
            if (!comparer.Equals(list[i], other[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Appends count items of source, starting at index.
    /// </summary>
    public static void AddRange<T>(this List<T> list, List<T> source, int index, int count)
    {
        list.AddRange(source.GetRange(index, count));
    }
}
