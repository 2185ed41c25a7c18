using System.Collections.Generic;

public static class ListRandomizer
{
    /// <summary>
    /// Returns a shuffled copy; the list passed in keeps its order, so removing from the copy
    /// leaves it untouched.
    /// </summary>
    public static List<T> Randomize<T>(this List<T> list)
    {
        var result = new List<T>(list);
        // Fisher-Yates: every order is equally likely.
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = result[i];
            result[i] = result[j];
            result[j] = temp;
        }
        return result;
    }
}
